// Native C++ standard-library types as Module1 sees them: opaque values behind pointers, read and
// written only at the byte offsets that Module1 uses.
using System.Runtime.InteropServices;

namespace std
{
    internal struct AllocatorBase { }

    internal struct BlockHolder { }

    internal struct BoolTag { }

    internal struct ByteAlloc { }

    internal struct BytePair { }

    internal struct EmptyPair { }

    internal struct FacetPair { }

    internal struct InputStream
    {
        internal struct sentry { }
    }

    internal struct IntAllocator { }

    internal struct NodeAllocator { }

    internal struct PairItem { }

    internal struct PairTag { }

    internal struct RecordStorage { }

    internal struct SlotHolder { }

    internal struct UintAlloc { }

    internal struct UintPair { }

    internal struct UintSlots { }

    internal struct ValueRange { }

    /// <summary>
    /// Characters inline at 0 while the capacity at 20 is below 8, else a pointer to them at 0; the
    /// size is at 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct WideString { }

    internal struct _Facet_base { }

    internal struct _Generic_error_category { }

    internal struct _Really_trivial_ptr_iterator_tag { }

    internal struct _Ref_count_base { }

    internal struct _System_error_category { }

    internal struct _Zero_then_variadic_args_t { }

    /// <summary>
    /// Its own address at 4 is its identity.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct error_category { }

    /// <summary>
    /// The value at 0, the category pointer at 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct error_code { }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct error_condition { }

    internal struct random_access_iterator_tag { }

    /// <summary>
    /// The generic errno values.
    /// </summary>
    internal enum errc
    {
        no_such_file_or_directory = 2,
        not_enough_memory = 12,
        permission_denied = 13,
        file_exists = 17,
        invalid_argument = 22,
        no_space_on_device = 28,
        directory_not_empty = 41
    }
}
