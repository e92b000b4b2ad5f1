using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal unsafe partial class Module1
{
    /// <summary>
    /// The detected game: 1 is NFS: Carbon, 2 is NFS: Most Wanted, 0 is none. Set by File > Open.
    /// </summary>
    internal static int DetectedGame;

    private static std._System_error_category* systemCategory;

    private static std._Generic_error_category* genericCategory;

    [STAThread]
    internal static void Main()
    {
        Application.EnableVisualStyles();
        Application.Run(new NFSPresetEd.mainstart());
    }

    /// <summary>
    /// Copies count bytes; the ranges may overlap. Returns destination.
    /// </summary>
    internal static void* memmove(void* destination, void* source, uint count)
    {
        byte* target = (byte*)destination;
        byte* origin = (byte*)source;
        // A destination that starts inside the source is copied from the end, so that no byte is
        // overwritten before it is read.
        if (target > origin && target < origin + count)
        {
            for (uint index = count; index > 0u; index--)
            {
                target[index - 1u] = origin[index - 1u];
            }
        }
        else
        {
            for (uint index = 0u; index < count; index++)
            {
                target[index] = origin[index];
            }
        }
        return destination;
    }

    internal static void ConstructElement(NodeValue* element, NodeValue* value)
    {
        AssignNodeValue(element, value);
    }

    internal static NodeValue* AssignNodeValue(NodeValue* value, NodeValue* right)
    {
        return (NodeValue*)memmove(value, right, (uint)sizeof(NodeValue));
    }

    internal static void DestroyNodeValue(NodeValue* value)
    {
        for (int offset = 0; offset < sizeof(NodeValue); offset += 4)
        {
            *(int*)((byte*)value + offset) = 0;
        }
    }

    /// <summary>
    /// Each Tidy releases the {first, last, end} storage and leaves the three words zero.
    /// </summary>
    internal static void TidyByteVector(ByteVector* vector)
    {
        DeallocateBytes((byte*)*(int*)vector, (byte*)*(int*)((byte*)vector + 8), (std.ByteAlloc*)vector);
        InitByteVector(vector);
    }

    internal static void TidyByteBuffer(ByteBuffer* buffer)
    {
        TidyByteVector((ByteVector*)buffer);
    }

    internal static void TidyStringBuffer(StringBuffer* buffer)
    {
        TidyByteVector((ByteVector*)buffer);
    }

    internal static void TidyTimeBuffer(TimeBuffer* buffer)
    {
        TidyByteVector((ByteVector*)buffer);
    }

    internal static void TidyUintBuffer(UintBuffer* buffer)
    {
        DeallocateUints((uint*)*(int*)buffer, (uint*)*(int*)((byte*)buffer + 8), (std.UintAlloc*)buffer);
        InitUintBuffer(buffer);
    }

    /// <summary>
    /// Made once in unmanaged memory, so its address stays fixed.
    /// </summary>
    internal static std._System_error_category* SystemCategoryInstance()
    {
        if (systemCategory == null)
        {
            systemCategory = (std._System_error_category*)InitErrorCategory((std.error_category*)Marshal.AllocHGlobal(sizeof(std.error_category)));
        }
        return systemCategory;
    }

    internal static std._Generic_error_category* GenericCategoryInstance()
    {
        if (genericCategory == null)
        {
            genericCategory = (std._Generic_error_category*)InitErrorCategory((std.error_category*)Marshal.AllocHGlobal(sizeof(std.error_category)));
        }
        return genericCategory;
    }

    /// <summary>
    /// Maps a Windows system error code to its generic errno value, or 0 where none maps.
    /// </summary>
    internal static int SystemErrorToErrno(int errorValue)
    {
        switch (errorValue)
        {
        case 2: // ERROR_FILE_NOT_FOUND
        case 3: // ERROR_PATH_NOT_FOUND
            return (int)std.errc.no_such_file_or_directory;
        case 5: // ERROR_ACCESS_DENIED
            return (int)std.errc.permission_denied;
        case 8: // ERROR_NOT_ENOUGH_MEMORY
        case 14: // ERROR_OUTOFMEMORY
            return (int)std.errc.not_enough_memory;
        case 80: // ERROR_FILE_EXISTS
        case 183: // ERROR_ALREADY_EXISTS
            return (int)std.errc.file_exists;
        case 87: // ERROR_INVALID_PARAMETER
        case 123: // ERROR_INVALID_NAME
            return (int)std.errc.invalid_argument;
        case 112: // ERROR_DISK_FULL
            return (int)std.errc.no_space_on_device;
        case 145: // ERROR_DIR_NOT_EMPTY
            return (int)std.errc.directory_not_empty;
        default:
            return 0;
        }
    }

    internal static bool AreErrorsEqual(std.error_code* left, std.error_code* right)
    {
        return GetErrorValue(left) == GetErrorValue(right) && AreCategoriesEqual(GetErrorCategory(left), GetErrorCategory(right));
    }

    internal static void ClearWideString(std.WideString* text)
    {
        *(uint*)((byte*)text + 16) = 0u;
        *GetPathData((std.experimental.filesystem.v1.path*)text) = '\0';
    }

    internal static std.WideString* CopyWideString(std.WideString* text, std.WideString* right)
    {
        if (text != right)
        {
            ClearWideString(text);
            ConcatWideString(text, right);
        }
        return text;
    }

    /// <summary>
    /// Path /=: a separator goes between two non-empty parts.
    /// </summary>
    internal static std.WideString* AppendWideString(std.WideString* text, std.WideString* right)
    {
        if (*(uint*)((byte*)text + 16) != 0u && *(uint*)((byte*)right + 16) != 0u)
        {
            char separator = '\\';
            AppendWideChars(text, &separator, 1u);
        }
        return ConcatWideString(text, right);
    }

    internal static std.WideString* ConcatWideString(std.WideString* text, std.WideString* right)
    {
        AppendWideChars(text, GetPathData((std.experimental.filesystem.v1.path*)right), *(uint*)((byte*)right + 16));
        return text;
    }

    /// <summary>
    /// Constructs path, whose memory holds nothing yet, from source.
    /// </summary>
    internal static std.experimental.filesystem.v1.path* ComposeFromString(std.experimental.filesystem.v1.path* path, std.WideString* source)
    {
        *(uint*)((byte*)path + 20) = 7u;
        ClearWideString((std.WideString*)path);
        ConcatWideString((std.WideString*)path, source);
        return path;
    }

    internal static uint FindWideChar(std.WideString* text, char value, uint start)
    {
        uint size = *(uint*)((byte*)text + 16);
        if (start >= size)
        {
            return uint.MaxValue;
        }
        char* data = GetPathData((std.experimental.filesystem.v1.path*)text);
        char* found = wmemchr(data + start, value, size - start);
        return found == null ? uint.MaxValue : (uint)(found - data);
    }

    /// <summary>
    /// Up to 7 characters and the terminator stay inline; more move to unmanaged memory, released
    /// once the characters, which may be its own, are copied over.
    /// </summary>
    private static void AppendWideChars(std.WideString* text, char* characters, uint count)
    {
        uint size = *(uint*)((byte*)text + 16);
        uint capacity = *(uint*)((byte*)text + 20);
        char* data = GetPathData((std.experimental.filesystem.v1.path*)text);
        if (size + count > Math.Max(capacity, 7u))
        {
            char* grown = (char*)Marshal.AllocHGlobal((int)(size + count + 1u) * 2);
            wmemmove(grown, data, size);
            wmemmove(grown + size, characters, count);
            if (capacity >= 8u)
            {
                Marshal.FreeHGlobal((IntPtr)data);
            }
            *(char**)text = grown;
            *(uint*)((byte*)text + 20) = size + count;
            data = grown;
        }
        else
        {
            wmemmove(data + size, characters, count);
        }
        data[size + count] = '\0';
        *(uint*)((byte*)text + 16) = size + count;
    }
}
