// Native C++ file-system types as Module1 sees them: opaque values behind pointers.
using System.Runtime.InteropServices;

namespace std.experimental.filesystem.v1
{
    internal struct directory_entry { }

    /// <summary>
    /// The file type at 0, the permissions at 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct file_status { }

    /// <summary>
    /// Laid out as a WideString.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct path { }

    [System.Flags]
    internal enum copy_options { }

    internal enum file_type { }

    internal enum perms { }
}
