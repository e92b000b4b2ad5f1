// The program's native types as Module1 sees them: opaque values behind pointers, read and written
// only at the byte offsets that Module1 uses.
using System.Runtime.InteropServices;

internal struct ByteAllocator { }

internal struct ByteBuffer { }

internal struct ByteVector { }

internal struct IniValue { }

internal struct ByteSlots { }

internal struct NodeList { }

/// <summary>
/// AppendElement and EraseElement step by 24 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct NodeValue { }

internal struct Preset { }

internal struct RecordSlots { }

internal struct StringBuffer { }

internal struct TimeBuffer { }

internal struct UintAllocator { }

internal struct UintBuffer { }

internal struct Vinyl { }
