// The native marshalling context base as ContextNodeHolder sees it.
namespace msclr.interop
{
    internal class context_node_base
    {
    }
}
