internal unsafe partial class Module1
{
    internal static Vinyl* AsPointer(Vinyl* pointer)
    {
        return pointer;
    }

    internal static std.FacetPair* InitFromFacet(std.FacetPair* pair, std._Zero_then_variadic_args_t tag, std._Facet_base** facet)
    {
        *(std._Facet_base**)pair = *facet;
        return pair;
    }

    internal static std.ValueRange* AsRange(std.ValueRange* range)
    {
        return range;
    }

    internal static void DiscardPair(std.PairItem* first, std.PairItem* second, std.PairTag tag)
    {
    }

    /// <summary>
    /// Treats the int at byte offset 4 of the list as its end pointer. It copy-constructs the value
    /// into the slot there, then advances that pointer by one NodeValue. It assumes room for one
    /// more element is already reserved, because it reads no capacity here.
    /// </summary>
    internal static void AppendElement(NodeList* list, NodeValue* value)
    {
        // Construction comes before the pointer bump. That way the end pointer only ever covers
        // fully built elements.
        ConstructElement((NodeValue*)*(int*)((byte*)list + 4), value);
        *(int*)((byte*)list + 4) = *(int*)((byte*)list + 4) + sizeof(NodeValue);
    }

    /// <summary>
    /// Counts bytes from the pointer difference and copies them with memmove, so the source and
    /// destination ranges may overlap. For example, first at 100 and last at 108 copy 8 bytes and
    /// return destination + 8, one past the last byte written.
    /// </summary>
    internal static Vinyl* CopyBytes(Vinyl* first, Vinyl* last, Vinyl* destination)
    {
        uint count = (uint)((byte*)last - (byte*)first);
        memmove(destination, first, count);
        return (Vinyl*)((byte*)destination + count);
    }

    /// <summary>
    /// Undoes AppendElement. It first steps the end pointer at offset 4 back by one NodeValue, then
    /// destroys the element it now points at. The list must hold at least one element.
    /// </summary>
    internal static void EraseElement(NodeList* list)
    {
        *(int*)((byte*)list + 4) = *(int*)((byte*)list + 4) - sizeof(NodeValue);
        // The pointer is read again after the decrement, so the last live element is destroyed and
        // not the slot past it.
        DestroyNodeValue((NodeValue*)*(int*)((byte*)list + 4));
    }

    internal static int* AsIntPointer(int* pointer)
    {
        return pointer;
    }

    /// <summary>
    /// Divides the byte distance between the two pointed-to int pointers by 4, the size of an int,
    /// using a right shift. For example, a 12-byte gap gives 3.
    /// </summary>
    internal static int CountIntsBetween(int** first, int** last, std.random_access_iterator_tag tag)
    {
        return (int)((byte*)*last - (byte*)*first) >> 2;
    }

    internal static int* PassThroughInt(int* source, int unused)
    {
        return source;
    }

    internal static std._Really_trivial_ptr_iterator_tag* TagIdentity(std._Really_trivial_ptr_iterator_tag* tag, int** first, int** last)
    {
        return tag;
    }

    /// <summary>
    /// Does the same byte-count memmove copy as CopyBytes, over int ranges. For example, 3 ints are
    /// 12 bytes, and the result is destination + 3 ints. The allocator and tag arguments do not
    /// affect the copy.
    /// </summary>
    internal static int* CopyInts(int* first, int* last, int* destination, std.IntAllocator* allocator, std._Really_trivial_ptr_iterator_tag tag, std.BoolTag boolTag)
    {
        uint count = (uint)((byte*)last - (byte*)first);
        memmove(destination, first, count);
        return (int*)((byte*)destination + count);
    }

    internal static void AssignIntPointer(int** iterator, int* value)
    {
        *iterator = value;
    }

    internal static std._Facet_base** AsFacetPointer(std._Facet_base** facet)
    {
        return facet;
    }

    internal static void DestroyElement(std.NodeAllocator* allocator, NodeValue* element)
    {
        DestroyNodeValue(element);
    }

    /// <summary>
    /// Same copy as CopyInts without the allocator and tags. The byte count comes from raw pointer
    /// subtraction, so last must not precede first.
    /// </summary>
    internal static int* CopyIntRange(int* first, int* last, int* destination)
    {
        uint count = (uint)((byte*)last - (byte*)first);
        memmove(destination, first, count);
        return (int*)((byte*)destination + count);
    }

    /// <summary>
    /// Assigns an IniValue field by field, by byte offset. NodeValue fields are copy-assigned and
    /// plain words are copied. The string and byte buffers from offset 256 on are moved, so
    /// afterwards every one of those buffers in source is empty.
    /// </summary>
    internal static IniValue* CopyConfigEntry(IniValue* entry, IniValue* source)
    {
        byte* target = (byte*)entry;
        byte* origin = (byte*)source;
        AssignNodeValue((NodeValue*)target, (NodeValue*)origin);
        // Offsets 24 through 140 in steps of 4 give 30 plain 32-bit words, copied bit for bit.
        for (int offset = 24; offset <= 140; offset += 4)
        {
            *(int*)(target + offset) = *(int*)(origin + offset);
        }
        // NodeValue-sized slots starting at 144, up to 216, each copy-assigned so that each
        // value's own copy rules apply.
        for (int offset = 144; offset <= 216; offset += sizeof(NodeValue))
        {
            AssignNodeValue((NodeValue*)(target + offset), (NodeValue*)(origin + offset));
        }
        *(int*)(target + 240) = *(int*)(origin + 240);
        *(int*)(target + 244) = *(int*)(origin + 244);
        *(float*)(target + 248) = *(float*)(origin + 248);
        *(float*)(target + 252) = *(float*)(origin + 252);
        // Offsets 256 through 340 in steps of 12 give 8 StringBuffers of three words each. Each
        // one is moved, which empties the matching buffer in source.
        for (int offset = 256; offset <= 340; offset += 12)
        {
            MoveAssignStringBuffer((StringBuffer*)(target + offset), (StringBuffer*)(origin + offset));
        }
        // Offsets 352 through 424 in steps of 12 give 7 ByteBuffers, moved the same way.
        for (int offset = 352; offset <= 424; offset += 12)
        {
            MoveAssignByteBuffer((ByteBuffer*)(target + offset), (ByteBuffer*)(origin + offset));
        }
        return entry;
    }

    /// <summary>
    /// Writes the value least-significant byte first, whatever the host byte order. For example,
    /// 0x11223344 becomes 44 33 22 11 in bytes[0..3]. The buffer must hold at least 4 bytes.
    /// </summary>
    internal static void int_to_char_array(uint value, byte* bytes)
    {
        bytes[0] = (byte)value;
        bytes[1] = (byte)(value >> 8);
        bytes[2] = (byte)(value >> 16);
        bytes[3] = (byte)(value >> 24);
    }

    internal static void ReleaseTimeBuffer(TimeBuffer* buffer)
    {
        TidyTimeBuffer(buffer);
    }

    /// <summary>
    /// Zeroes the three pointer words: the start at offset 0, the word at 4 and the word at 8. This
    /// marks an empty container that owns no storage. The other three-word Init and ZeroInit
    /// helpers here use the same layout.
    /// </summary>
    internal static TimeBuffer* InitTimeBuffer(TimeBuffer* buffer)
    {
        *(int*)buffer = 0;
        *(int*)((byte*)buffer + 4) = 0;
        *(int*)((byte*)buffer + 8) = 0;
        return buffer;
    }

    internal static void ReleaseByteVector(ByteVector* vector)
    {
        TidyByteVector(vector);
    }

    internal static ByteVector* InitByteVector(ByteVector* vector)
    {
        *(int*)vector = 0;
        *(int*)((byte*)vector + 4) = 0;
        *(int*)((byte*)vector + 8) = 0;
        return vector;
    }

    /// <summary>
    /// Move assignment for the three-word buffer. It frees the destination's current storage, takes
    /// over the three pointers of right, then zeroes right so that only one object owns the block.
    /// </summary>
    internal static ByteBuffer* MoveAssignByteBuffer(ByteBuffer* buffer, ByteBuffer* right)
    {
        // Without this self check, TidyByteBuffer would free the very storage about to be copied
        // back, leaving a freed block in use.
        if (buffer != right)
        {
            // The destination's own storage is released first, since its pointers are overwritten
            // next and would otherwise be lost.
            TidyByteBuffer(buffer);
            *(int*)buffer = *(int*)right;
            *(int*)((byte*)buffer + 4) = *(int*)((byte*)right + 4);
            *(int*)((byte*)buffer + 8) = *(int*)((byte*)right + 8);
            *(int*)right = 0;
            *(int*)((byte*)right + 4) = 0;
            *(int*)((byte*)right + 8) = 0;
        }
        return buffer;
    }

    internal static void ReleaseUintBuffer(UintBuffer* buffer)
    {
        TidyUintBuffer(buffer);
    }

    internal static UintBuffer* InitUintBuffer(UintBuffer* buffer)
    {
        *(int*)buffer = 0;
        *(int*)((byte*)buffer + 4) = 0;
        *(int*)((byte*)buffer + 8) = 0;
        return buffer;
    }

    /// <summary>
    /// Same move-assign steps as MoveAssignByteBuffer, for StringBuffer. The check blocks
    /// self-move, the Tidy call frees the old storage, and right is zeroed so it no longer owns the
    /// block.
    /// </summary>
    internal static StringBuffer* MoveAssignStringBuffer(StringBuffer* buffer, StringBuffer* right)
    {
        if (buffer != right)
        {
            TidyStringBuffer(buffer);
            *(int*)buffer = *(int*)right;
            *(int*)((byte*)buffer + 4) = *(int*)((byte*)right + 4);
            *(int*)((byte*)buffer + 8) = *(int*)((byte*)right + 8);
            *(int*)right = 0;
            *(int*)((byte*)right + 4) = 0;
            *(int*)((byte*)right + 8) = 0;
        }
        return buffer;
    }

    internal static std.RecordStorage* InitRecord(std.RecordStorage* record)
    {
        *(int*)record = 0;
        *(int*)((byte*)record + 4) = 0;
        *(int*)((byte*)record + 8) = 0;
        return record;
    }

    internal static ByteAllocator* InitByteAllocator(ByteAllocator* allocator)
    {
        *(int*)allocator = 0;
        *(int*)((byte*)allocator + 4) = 0;
        *(int*)((byte*)allocator + 8) = 0;
        return allocator;
    }

    internal static void DeallocateBlock(std.BlockHolder* block, std.IntAllocator* allocator)
    {
    }

    /// <summary>
    /// Move construction. The destination is treated as raw, uninitialized memory, so nothing is
    /// tidied first. The source is zeroed after its three pointers are taken.
    /// </summary>
    internal static void MoveConstructByteBuffer(ByteBuffer* buffer, ByteBuffer* right, std.BoolTag tag)
    {
        *(int*)buffer = *(int*)right;
        *(int*)((byte*)buffer + 4) = *(int*)((byte*)right + 4);
        *(int*)((byte*)buffer + 8) = *(int*)((byte*)right + 8);
        *(int*)right = 0;
        *(int*)((byte*)right + 4) = 0;
        *(int*)((byte*)right + 8) = 0;
    }

    internal static void ReleaseAllocatorBase(std.AllocatorBase* allocatorBase, std.NodeAllocator* allocator)
    {
    }

    internal static UintAllocator* InitUintAllocator(UintAllocator* allocator)
    {
        *(int*)allocator = 0;
        *(int*)((byte*)allocator + 4) = 0;
        *(int*)((byte*)allocator + 8) = 0;
        return allocator;
    }

    /// <summary>
    /// StringBuffer version of MoveConstructByteBuffer: it copies three words, then clears the
    /// source.
    /// </summary>
    internal static void MoveConstructStringBuffer(StringBuffer* buffer, StringBuffer* right, std.BoolTag tag)
    {
        *(int*)buffer = *(int*)right;
        *(int*)((byte*)buffer + 4) = *(int*)((byte*)right + 4);
        *(int*)((byte*)buffer + 8) = *(int*)((byte*)right + 8);
        *(int*)right = 0;
        *(int*)((byte*)right + 4) = 0;
        *(int*)((byte*)right + 8) = 0;
    }

    /// <summary>
    /// The returned addresses let callers write the pointer words in place. This one is the word at
    /// offset 8; the next two give offset 4 and offset 0.
    /// </summary>
    internal static byte** GetEndPointer(ByteAllocator* allocator)
    {
        return (byte**)((byte*)allocator + 8);
    }

    internal static byte** GetLastPointer(ByteAllocator* allocator)
    {
        return (byte**)((byte*)allocator + 4);
    }

    internal static byte** GetFirstPointer(ByteAllocator* allocator)
    {
        return (byte**)allocator;
    }

    internal static std.ByteAlloc* AsByteAllocPointer(ByteAllocator* allocator)
    {
        return (std.ByteAlloc*)allocator;
    }

    internal static void TidyByteAllocator(ByteAllocator* allocator)
    {
    }

    internal static void AssignBytes(ByteVector* vector, byte* first, byte* last)
    {
    }

    /// <summary>
    /// Subtracts the word at offset 0 from the word at offset 8, as 32-bit ints, to get a byte
    /// span. For example, 0x1000 and 0x1010 give 16.
    /// </summary>
    internal static uint GetByteCount(ByteVector* vector)
    {
        return (uint)(*(int*)((byte*)vector + 8) - *(int*)vector);
    }

    internal static uint** GetUintEndPointer(UintAllocator* allocator)
    {
        return (uint**)((byte*)allocator + 8);
    }

    internal static uint** GetUintSizePointer(UintAllocator* allocator)
    {
        return (uint**)((byte*)allocator + 4);
    }

    internal static uint** GetUintFirstPointer(UintAllocator* allocator)
    {
        return (uint**)allocator;
    }

    internal static std.UintAlloc* AsUintAlloc(UintAllocator* allocator)
    {
        return (std.UintAlloc*)allocator;
    }

    internal static void TidyUintAllocator(UintAllocator* allocator)
    {
    }

    internal static void AssignUints(UintBuffer* buffer, uint* first, uint* last)
    {
    }

    /// <summary>
    /// Same span as GetByteCount, shifted right by 2 to count 4-byte uints. For example, a 16-byte
    /// span gives 4.
    /// </summary>
    internal static uint GetUintCount(UintBuffer* buffer)
    {
        return (uint)((*(int*)((byte*)buffer + 8) - *(int*)buffer) >> 2);
    }

    internal static std.ByteAlloc* AsByteAllocFromBytePair(std.BytePair* pair)
    {
        return (std.ByteAlloc*)pair;
    }

    internal static byte** GetBufferEnd(ByteAllocator* allocator)
    {
        return (byte**)((byte*)allocator + 8);
    }

    internal static byte** GetBufferStart(ByteAllocator* allocator)
    {
        return (byte**)allocator;
    }

    internal static ByteSlots* AsByteSlotsFromByteAllocator(ByteAllocator* allocator)
    {
        return (ByteSlots*)allocator;
    }

    internal static std.UintAlloc* AsUintAllocFromUintPair(std.UintPair* pair)
    {
        return (std.UintAlloc*)pair;
    }

    internal static uint** GetUintEndAlt(UintAllocator* allocator)
    {
        return (uint**)((byte*)allocator + 8);
    }

    internal static uint** GetUintStartAlt(UintAllocator* allocator)
    {
        return (uint**)allocator;
    }

    internal static std.UintSlots* AsUintSlotsFromUintAllocator(UintAllocator* allocator)
    {
        return (std.UintSlots*)allocator;
    }

    internal static ByteSlots* AsByteSlotsFromBytePair(std.BytePair* pair)
    {
        return (ByteSlots*)pair;
    }

    internal static ByteSlots* AsByteSlotsFromByteAllocatorAlt(ByteAllocator* allocator)
    {
        return (ByteSlots*)allocator;
    }

    internal static std.UintSlots* AsUintSlotsFromUintPair(std.UintPair* pair)
    {
        return (std.UintSlots*)pair;
    }

    internal static std.UintSlots* AsUintSlotsFromUintAllocatorAlt(UintAllocator* allocator)
    {
        return (std.UintSlots*)allocator;
    }

    internal static ByteSlots* AsByteSlotsFromBytePairAlt(std.BytePair* pair)
    {
        return (ByteSlots*)pair;
    }

    internal static std.UintSlots* AsUintSlotsFromUintPairAlt(std.UintPair* pair)
    {
        return (std.UintSlots*)pair;
    }

    internal static ByteBuffer* PassThroughByteBuffer(ByteBuffer* value)
    {
        return value;
    }

    internal static StringBuffer* PassThroughStringBuffer(StringBuffer* value)
    {
        return value;
    }

    internal static std.EmptyPair* ZeroInitEmptyPair(std.EmptyPair* pair, std._Zero_then_variadic_args_t tag)
    {
        *(int*)pair = 0;
        *(int*)((byte*)pair + 4) = 0;
        *(int*)((byte*)pair + 8) = 0;
        return pair;
    }

    internal static std.BytePair* ZeroInitBytePair(std.BytePair* pair, std._Zero_then_variadic_args_t tag)
    {
        *(int*)pair = 0;
        *(int*)((byte*)pair + 4) = 0;
        *(int*)((byte*)pair + 8) = 0;
        return pair;
    }

    internal static void SwapAllocators(std.IntAllocator* left, std.IntAllocator* right)
    {
    }

    internal static void SwapAllocatorBases(std.NodeAllocator* left, std.NodeAllocator* right)
    {
    }

    internal static std.UintPair* ZeroInitUintPair(std.UintPair* pair, std._Zero_then_variadic_args_t tag)
    {
        *(int*)pair = 0;
        *(int*)((byte*)pair + 4) = 0;
        *(int*)((byte*)pair + 8) = 0;
        return pair;
    }

    internal static void DeallocateBytes(byte* first, byte* last, std.ByteAlloc* allocator)
    {
    }

    internal static void DeallocateUints(uint* first, uint* last, std.UintAlloc* allocator)
    {
    }

    internal static RecordSlots* InitRecordSlots(RecordSlots* slots)
    {
        *(int*)slots = 0;
        *(int*)((byte*)slots + 4) = 0;
        *(int*)((byte*)slots + 8) = 0;
        return slots;
    }

    internal static std.SlotHolder* PassThroughSlotHolder(std.SlotHolder* holder)
    {
        return holder;
    }

    internal static ByteSlots* InitByteSlots(ByteSlots* slots)
    {
        *(int*)slots = 0;
        *(int*)((byte*)slots + 4) = 0;
        *(int*)((byte*)slots + 8) = 0;
        return slots;
    }

    internal static std.ByteAlloc* PassThroughByteAlloc(std.ByteAlloc* allocator)
    {
        return allocator;
    }

    internal static std.UintSlots* InitUintSlots(std.UintSlots* slots)
    {
        *(int*)slots = 0;
        *(int*)((byte*)slots + 4) = 0;
        *(int*)((byte*)slots + 8) = 0;
        return slots;
    }

    internal static std.UintAlloc* PassThroughUintAlloc(std.UintAlloc* allocator)
    {
        return allocator;
    }

    /// <summary>
    /// The sentry's status is the byte at offset 4. Any nonzero value counts as success.
    /// </summary>
    internal static bool IsSentryOk(std.InputStream.sentry* sentry)
    {
        return *((byte*)sentry + 4) != 0;
    }

    internal static void SwapAllocatorsWithTag(std.IntAllocator* left, std.IntAllocator* right, std.BoolTag tag)
    {
    }

    internal static void SwapAllocatorBasesWithTag(std.NodeAllocator* left, std.NodeAllocator* right, std.BoolTag tag)
    {
    }

    internal static void DeallocateByteRange(byte* first, byte* last, std.ByteAlloc* allocator, std.BoolTag tag)
    {
    }

    internal static void DeallocateUintRange(uint* first, uint* last, std.UintAlloc* allocator, std.BoolTag tag)
    {
    }

    /// <summary>
    /// A null or empty string hashes to 0 without calling the mixer. Otherwise it scans to the
    /// terminator for the length. The do-while may skip the first byte, since that byte was just
    /// shown to be nonzero. For example, "ab" ends at index 2, so length 2 is hashed with the fixed
    /// seed.
    /// </summary>
    internal static uint HashString(Preset* preset, sbyte* text)
    {
        if (text == null || *text == 0)
        {
            return 0u;
        }
        sbyte* end = text;
        do
        {
            end++;
        }
        while (*end != 0);
        // The byte length passed on excludes the terminator.
        return MixHashBytes(preset, -1412567296, (byte*)text, (uint)(end - text));
    }

    /// <summary>
    /// Keeps three 32-bit accumulators. It adds each full 12-byte block into them, low byte first,
    /// and scrambles after each block. The tail and the total length are then folded in, followed
    /// by one last scramble, and c is the hash. Inputs of equal length and equal bytes always hash
    /// the same.
    /// </summary>
    internal static uint MixHashBytes(Preset* preset, int initialValue, byte* data, uint length)
    {
        uint a = 2654435769u;
        uint b = 2654435769u;
        uint c = (uint)initialValue;
        uint remaining = length;
        // Each pass consumes exactly 12 bytes, so at most 11 remain afterwards for the tail steps.
        while (remaining >= 12u)
        {
            a += data[0] + ((uint)data[1] << 8) + ((uint)data[2] << 16) + ((uint)data[3] << 24);
            b += data[4] + ((uint)data[5] << 8) + ((uint)data[6] << 16) + ((uint)data[7] << 24);
            c += data[8] + ((uint)data[9] << 8) + ((uint)data[10] << 16) + ((uint)data[11] << 24);
            MixHashState(ref a, ref b, ref c);
            data += 12;
            remaining -= 12u;
        }
        // The total length is added to c, not the remainder, so inputs that differ only in length
        // still diverge. Tail bytes bound for c start at shift 8, which leaves c's low byte to the
        // length alone.
        c += length;
        // The checks are independent and fall through, not else-if. For example, with 5 bytes
        // left, the checks for 5 down to 1 all fire: data[4] goes into b and data[0..3] into a.
        // After the loop, data points at the first unconsumed byte.
        if (remaining >= 11u)
        {
            c += (uint)data[10] << 24;
        }
        if (remaining >= 10u)
        {
            c += (uint)data[9] << 16;
        }
        if (remaining >= 9u)
        {
            c += (uint)data[8] << 8;
        }
        if (remaining >= 8u)
        {
            b += (uint)data[7] << 24;
        }
        if (remaining >= 7u)
        {
            b += (uint)data[6] << 16;
        }
        if (remaining >= 6u)
        {
            b += (uint)data[5] << 8;
        }
        if (remaining >= 5u)
        {
            b += data[4];
        }
        if (remaining >= 4u)
        {
            a += (uint)data[3] << 24;
        }
        if (remaining >= 3u)
        {
            a += (uint)data[2] << 16;
        }
        if (remaining >= 2u)
        {
            a += (uint)data[1] << 8;
        }
        if (remaining >= 1u)
        {
            a += data[0];
        }
        // The final scramble runs even when length is 0. So an empty range still yields a mixed
        // value of the seed, not the raw seed.
        MixHashState(ref a, ref b, ref c);
        return c;
    }

    /// <summary>
    /// Nine steps, each a pair of subtractions and an xor with a shifted copy, rotating among a, b
    /// and c. Unsigned arithmetic wraps silently, and the shifts spread every input bit across all
    /// three words.
    /// </summary>
    private static void MixHashState(ref uint a, ref uint b, ref uint c)
    {
        a -= b; a -= c; a ^= c >> 13;
        b -= c; b -= a; b ^= a << 8;
        c -= a; c -= b; c ^= b >> 13;
        a -= b; a -= c; a ^= c >> 12;
        b -= c; b -= a; b ^= a << 16;
        c -= a; c -= b; c ^= b >> 5;
        a -= b; a -= c; a ^= c >> 3;
        b -= c; b -= a; b ^= a << 10;
        c -= a; c -= b; c ^= b >> 15;
    }

    /// <summary>
    /// Reverses the byte order by building the result one byte at a time, low input byte first. For
    /// example, 0x11223344 gives 0x44, then 0x4433, then 0x443322, then 0x44332211.
    /// </summary>
    internal static uint ByteSwap32(Preset* preset, uint key)
    {
        return (((key & 255u) * 256u + (key >> 8 & 255u)) * 256u + (key >> 16 & 255u)) * 256u + (key >> 24);
    }

    /// <summary>
    /// Checks exactly count chars and does not stop at a terminator. It returns a pointer to the
    /// first match, or null when there is none. A count of 0 returns null without reading anything.
    /// </summary>
    internal static char* wmemchr(char* text, char value, uint count)
    {
        for (; count > 0u; count--, text++)
        {
            if (*text == value)
            {
                return text;
            }
        }
        return null;
    }

    internal static char* wmemmove(char* destination, char* source, uint count)
    {
        // Shifting left by 1 turns the char count into bytes, since each char is 2 bytes. Counts
        // of 2^31 or more lose their top bit in the shift.
        return (char*)memmove(destination, source, count << 1);
    }

    internal static long GetMinLong()
    {
        return long.MinValue;
    }

    internal static long MinimumLongValue()
    {
        return long.MinValue;
    }

    /// <summary>
    /// Sets the two counters at offsets 4 and 8 to 1 and leaves the first word alone.
    /// </summary>
    internal static std._Ref_count_base* InitRefCount(std._Ref_count_base* counter)
    {
        *(int*)((byte*)counter + 4) = 1;
        *(int*)((byte*)counter + 8) = 1;
        return counter;
    }

    internal static void ReleaseRefCount(std._Ref_count_base* counter)
    {
    }

    /// <summary>
    /// Stores the category's own address at offset 4. That word serves as its identity, which
    /// AreCategoriesEqual compares.
    /// </summary>
    internal static std.error_category* InitErrorCategory(std.error_category* category)
    {
        *(std.error_category**)((byte*)category + 4) = category;
        return category;
    }

    internal static void DestroyErrorCategory(std.error_category* category)
    {
    }

    internal static bool AreCategoriesEqual(std.error_category* category, std.error_category* right)
    {
        // Compares the identity words as 32-bit ints. Two categories are equal exactly when they
        // hold the same stored address.
        return *(int*)((byte*)category + 4) == *(int*)((byte*)right + 4);
    }

    /// <summary>
    /// The default code has value 0 in the system category. IsErrorSet treats 0 as no error.
    /// </summary>
    internal static std.error_code* InitDefaultErrorCode(std.error_code* code)
    {
        *(int*)code = 0;
        *(std.error_category**)((byte*)code + 4) = (std.error_category*)SystemCategoryInstance();
        return code;
    }

    internal static std.error_code* InitErrorCode(std.error_code* code, int value, std.error_category* category)
    {
        *(int*)code = value;
        *(std.error_category**)((byte*)code + 4) = category;
        return code;
    }

    internal static int GetErrorValue(std.error_code* code)
    {
        return *(int*)code;
    }

    internal static std.error_category* GetErrorCategory(std.error_code* code)
    {
        return *(std.error_category**)((byte*)code + 4);
    }

    /// <summary>
    /// Only the value is tested. A zero value counts as unset in any category.
    /// </summary>
    internal static bool IsErrorSet(std.error_code* code)
    {
        return *(int*)code != 0;
    }

    internal static std.error_condition* InitErrorCondition(std.error_condition* condition, int value, std.error_category* category)
    {
        *(int*)condition = value;
        *(std.error_category**)((byte*)condition + 4) = category;
        return condition;
    }

    internal static int GetConditionValue(std.error_condition* condition)
    {
        return *(int*)condition;
    }

    internal static std.error_category* GetConditionCategory(std.error_condition* condition)
    {
        return *(std.error_category**)((byte*)condition + 4);
    }

    internal static bool IsErrorNotEqual(std.error_code* left, std.error_code* right)
    {
        return !AreErrorsEqual(left, right);
    }

    /// <summary>
    /// Stores the passed category with the raw value, unchanged.
    /// </summary>
    internal static std.error_condition* MakeErrorCondition(std.error_category* category, std.error_condition* condition, int errorValue)
    {
        *(int*)condition = errorValue;
        *(std.error_category**)((byte*)condition + 4) = category;
        return condition;
    }

    /// <summary>
    /// Stores the errc value in the generic category.
    /// </summary>
    internal static std.error_code* MakeErrorCodeFromErrc(std.error_code* code, std.errc errno)
    {
        *(int*)code = (int)errno;
        *(std.error_category**)((byte*)code + 4) = (std.error_category*)GenericCategoryInstance();
        return code;
    }

    internal static void DestroyGenericCategory(std._Generic_error_category* category)
    {
    }

    /// <summary>
    /// Translates the system value with SystemErrorToErrno. A result of 0 means no translation
    /// exists, so the original value is kept in the system category. Any other result is stored in
    /// the generic category. The category argument plays no part in the outcome.
    /// </summary>
    internal static std.error_condition* MakeSystemCondition(std._System_error_category* category, std.error_condition* condition, int errorValue)
    {
        int mapped = SystemErrorToErrno(errorValue);
        if (mapped == 0)
        {
            *(int*)condition = errorValue;
            *(std.error_category**)((byte*)condition + 4) = (std.error_category*)SystemCategoryInstance();
            return condition;
        }
        *(int*)condition = mapped;
        *(std.error_category**)((byte*)condition + 4) = (std.error_category*)GenericCategoryInstance();
        return condition;
    }

    internal static void DestroySystemCategory(std._System_error_category* category)
    {
    }

    internal static std.error_category* GetGenericCategory()
    {
        return (std.error_category*)GenericCategoryInstance();
    }

    internal static std.error_category* GetSystemCategory()
    {
        return (std.error_category*)SystemCategoryInstance();
    }

    internal static std.experimental.filesystem.v1.copy_options AndCopyOptions(std.experimental.filesystem.v1.copy_options left, std.experimental.filesystem.v1.copy_options right)
    {
        return left & right;
    }

    internal static std.experimental.filesystem.v1.copy_options OrCopyOptions(std.experimental.filesystem.v1.copy_options left, std.experimental.filesystem.v1.copy_options right)
    {
        return left | right;
    }

    internal static std.experimental.filesystem.v1.copy_options* AndAssignCopyOptions(std.experimental.filesystem.v1.copy_options* left, std.experimental.filesystem.v1.copy_options right)
    {
        *left = *left & right;
        return left;
    }

    /// <summary>
    /// Layout: the file type is the int at offset 0 and the permissions are the int at offset 4.
    /// </summary>
    internal static std.experimental.filesystem.v1.file_status* InitFileStatus(std.experimental.filesystem.v1.file_status* status, std.experimental.filesystem.v1.file_type fileType, std.experimental.filesystem.v1.perms permissions)
    {
        *(int*)status = (int)fileType;
        *(int*)((byte*)status + 4) = (int)permissions;
        return status;
    }

    internal static std.experimental.filesystem.v1.file_type GetFileType(std.experimental.filesystem.v1.file_status* status)
    {
        return (std.experimental.filesystem.v1.file_type)(*(int*)status);
    }

    /// <summary>
    /// A path begins with its wide string, so the path can be cast and the string helpers run on it
    /// directly. This and the next three methods return path so calls can be chained.
    /// </summary>
    internal static std.experimental.filesystem.v1.path* ClearPath(std.experimental.filesystem.v1.path* path)
    {
        ClearWideString((std.WideString*)path);
        return path;
    }

    internal static std.experimental.filesystem.v1.path* CopyPath(std.experimental.filesystem.v1.path* path, std.experimental.filesystem.v1.path* right)
    {
        CopyWideString((std.WideString*)path, (std.WideString*)right);
        return path;
    }

    internal static std.experimental.filesystem.v1.path* AppendPath(std.experimental.filesystem.v1.path* path, std.experimental.filesystem.v1.path* right)
    {
        AppendWideString((std.WideString*)path, (std.WideString*)right);
        return path;
    }

    internal static std.experimental.filesystem.v1.path* ConcatPath(std.experimental.filesystem.v1.path* path, std.experimental.filesystem.v1.path* right)
    {
        ConcatWideString((std.WideString*)path, (std.WideString*)right);
        return path;
    }

    internal static std.experimental.filesystem.v1.path* ComposePath(std.experimental.filesystem.v1.path* path, std.experimental.filesystem.v1.path* source)
    {
        return ComposeFromString(path, (std.WideString*)source);
    }

    /// <summary>
    /// When the word at offset 20 is 8 or more, the first word is a pointer to the characters.
    /// Otherwise the characters are stored inline from offset 0.
    /// </summary>
    internal static char* GetPathData(std.experimental.filesystem.v1.path* path)
    {
        char* data = (char*)path;
        if (*(uint*)((byte*)path + 20) >= 8u)
        {
            data = *(char**)path;
        }
        return data;
    }

    /// <summary>
    /// The word at offset 16 is the character count, which GetRootNameLength also uses as the bound
    /// on its scan.
    /// </summary>
    internal static bool IsPathEmpty(std.experimental.filesystem.v1.path* path)
    {
        return *(int*)((byte*)path + 16) == 0;
    }

    /// <summary>
    /// Two cases. If there are more than 2 chars and the text starts with exactly two separators,
    /// either '/' or '\\', the root name runs up to the next separator. Otherwise the root ends
    /// just after the first ':'. For example, "\\\\srv\\x" gives 5, "C:\\a" gives 2, and "abc"
    /// gives 0.
    /// </summary>
    internal static uint GetRootNameLength(std.experimental.filesystem.v1.path* path)
    {
        uint size = *(uint*)((byte*)path + 16);
        if (size > 2u)
        {
            char* data = GetPathData(path);
            // A third separator, as in "///x", fails this test and falls through to the colon
            // search.
            if ((data[0] == '/' || data[0] == '\\')
                && (data[1] == '/' || data[1] == '\\')
                && data[2] != '/' && data[2] != '\\')
            {
                uint length = 3u;
                // If no further separator follows, the scan stops at size, so the whole string is
                // the root name.
                while (length < size && data[length] != '/' && data[length] != '\\')
                {
                    length++;
                }
                return length;
            }
        }
        // FindWideChar returns uint.MaxValue when ':' is absent, which maps to a root length of 0.
        uint colon = FindWideChar((std.WideString*)path, ':', 0u);
        if (colon == uint.MaxValue)
        {
            return 0u;
        }
        return colon + 1u;
    }

    /// <summary>
    /// A directory_entry begins with its path, so the same address can be read as that path.
    /// </summary>
    internal static std.experimental.filesystem.v1.path* AsPathFromEntry(std.experimental.filesystem.v1.directory_entry* entry)
    {
        return (std.experimental.filesystem.v1.path*)entry;
    }
}
