using msclr.interop;

internal class ContextNodeHolder : context_node_base
{
    public ContextNodeHolder()
    {
    }

    /// <summary>
    /// This static flag starts false and no code changes it.
    /// </summary>
    public static bool _Needs_Context = false;
}
