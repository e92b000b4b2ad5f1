using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal unsafe partial class Module1
{
    /// <summary>
    /// The folder chosen by File > Open.
    /// </summary>
    internal static string GameFolder;

    private const uint PresetChunkId = 0x00030220u;

    /// <summary>
    /// The config keys in the order of the list's columns: Preset, Model, Frontend, Pvehicle.
    /// </summary>
    private static readonly string[] ConfigKeys = new string[] { "Name", "Model", "Frontend", "Pvehicle" };

    /// <summary>
    /// NFSC.exe in the folder means NFS: Carbon, speed.exe NFS: Most Wanted.
    /// </summary>
    internal static int DetectGame(string folder)
    {
        GameFolder = folder;
        DetectedGame = File.Exists(Path.Combine(folder, "NFSC.exe")) ? 1 : (File.Exists(Path.Combine(folder, "speed.exe")) ? 2 : 0);
        return DetectedGame;
    }

    internal static string GameExecutable()
    {
        if (DetectedGame == 0)
        {
            return null;
        }
        return Path.Combine(GameFolder, DetectedGame == 1 ? "NFSC.exe" : "speed.exe");
    }

    internal static string GlobalBPath()
    {
        return Path.Combine(GameFolder, "GLOBAL", "GLOBALB.LZC");
    }

    internal static string ConfigFolder()
    {
        return Path.Combine("Config", DetectedGame == 1 ? "NFSC" : "NFSMW");
    }

    internal static string PresetsFolder()
    {
        return Path.Combine("Presets", DetectedGame == 1 ? "NFSC" : "NFSMW");
    }

    /// <summary>
    /// A Carbon preset record is 0x600 bytes, a Most Wanted one 0x290.
    /// </summary>
    internal static int RecordSize()
    {
        return DetectedGame == 1 ? 0x600 : 0x290;
    }

    internal static bool IsCompressed(byte[] globalB)
    {
        return globalB.Length >= 4 && Encoding.ASCII.GetString(globalB, 0, 4) == "JDLZ";
    }

    /// <summary>
    /// Walks the chunks (uint32 id, uint32 size, then size bytes) to the preset chunk. Returns the
    /// offset of its id, or -1 where there is none.
    /// </summary>
    internal static int FindPresetChunk(byte[] globalB)
    {
        long offset = 0;
        while (offset + 8 <= globalB.Length)
        {
            if (BitConverter.ToUInt32(globalB, (int)offset) == PresetChunkId)
            {
                return (int)offset;
            }
            offset += 8L + BitConverter.ToUInt32(globalB, (int)offset + 4);
        }
        return -1;
    }

    /// <summary>
    /// The offset that ShowOffset shows: -1 without a game, a GlobalB, or with a compressed one.
    /// </summary>
    internal static int PresetChunkOffset()
    {
        if (DetectedGame == 0 || !File.Exists(GlobalBPath()))
        {
            return -1;
        }
        byte[] globalB = File.ReadAllBytes(GlobalBPath());
        return IsCompressed(globalB) ? -1 : FindPresetChunk(globalB);
    }

    private static byte[] ReadPresetChunk(out int chunk)
    {
        byte[] globalB = File.ReadAllBytes(GlobalBPath());
        if (IsCompressed(globalB))
        {
            throw new InvalidDataException("GlobalB is compressed. Unlock it first.");
        }
        chunk = FindPresetChunk(globalB);
        if (chunk < 0)
        {
            throw new InvalidDataException("GlobalB holds no preset chunk.");
        }
        return globalB;
    }

    internal static string BackupGlobalB()
    {
        File.Copy(GlobalBPath(), GlobalBPath() + ".bak", true);
        return "GlobalB backup created.";
    }

    internal static string RestoreGlobalB()
    {
        File.Copy(GlobalBPath() + ".bak", GlobalBPath(), true);
        return "GlobalB backup restored.";
    }

    internal static string UnlockGlobalB()
    {
        byte[] globalB = File.ReadAllBytes(GlobalBPath());
        if (!IsCompressed(globalB))
        {
            throw new InvalidDataException("GlobalB is not compressed.");
        }
        File.WriteAllBytes(GlobalBPath(), DecompressJdlz(globalB));
        return "GlobalB is unlocked.";
    }

    /// <summary>
    /// After the 16-byte header ("JDLZ", 0x02, 0x10, 0, 0, the uncompressed size, the compressed
    /// size), each bit of copyFlags says whether a literal or a copy comes next, and each copy's
    /// bit of formFlags which of the two copy forms it takes.
    /// </summary>
    internal static byte[] DecompressJdlz(byte[] input)
    {
        byte[] output = new byte[BitConverter.ToInt32(input, 8)];
        int read = 16;
        int written = 0;
        int copyFlags = 1;
        int formFlags = 1;
        while (read < input.Length && written < output.Length)
        {
            if (copyFlags == 1)
            {
                copyFlags = input[read++] | 0x100;
            }
            if (formFlags == 1)
            {
                formFlags = input[read++] | 0x100;
            }
            if ((copyFlags & 1) != 0)
            {
                int b0 = input[read];
                int b1 = input[read + 1];
                read += 2;
                int length;
                int distance;
                if ((formFlags & 1) != 0)
                {
                    length = (b1 | (b0 & 0xF0) << 4) + 3;
                    distance = (b0 & 0x0F) + 1;
                }
                else
                {
                    distance = (b1 | (b0 & 0xE0) << 3) + 17;
                    length = (b0 & 0x1F) + 3;
                }
                for (; length > 0 && written < output.Length; length--, written++)
                {
                    output[written] = output[written - distance];
                }
                formFlags >>= 1;
            }
            else
            {
                output[written++] = input[read++];
            }
            copyFlags >>= 1;
        }
        return output;
    }

    /// <summary>
    /// One preset per .ini file of the game's config folder; any line but Name=, Model=, Frontend=
    /// and Pvehicle= is ignored.
    /// </summary>
    internal static List<string[]> ReadConfigs()
    {
        List<string[]> configs = new List<string[]>();
        string[] files = Directory.GetFiles(ConfigFolder(), "*.ini");
        Array.Sort(files, StringComparer.Ordinal);
        foreach (string file in files)
        {
            string[] config = new string[] { "", "", "", "" };
            foreach (string line in File.ReadAllLines(file))
            {
                int equals = line.IndexOf('=');
                int field = equals < 0 ? -1 : Array.IndexOf(ConfigKeys, line.Substring(0, equals).Trim());
                if (field >= 0)
                {
                    config[field] = line.Substring(equals + 1).Trim();
                }
            }
            configs.Add(config);
        }
        return configs;
    }

    /// <summary>
    /// A record of the game's size, zero but for Model at 0x08, Name at 0x28 and the VLT keys of
    /// Frontend at 0x48 and Pvehicle at 0x50. Null where Name or Model is empty or longer than 31.
    /// </summary>
    internal static byte[] CompilePreset(string[] config)
    {
        if (config[0].Length == 0 || config[0].Length > 31 || config[1].Length == 0 || config[1].Length > 31)
        {
            return null;
        }
        byte[] record = new byte[RecordSize()];
        Encoding.ASCII.GetBytes(config[1], 0, config[1].Length, record, 0x08);
        Encoding.ASCII.GetBytes(config[0], 0, config[0].Length, record, 0x28);
        fixed (byte* bytes = record)
        {
            int_to_char_array(HashKey(config[2]), bytes + 0x48);
            int_to_char_array(HashKey(config[3]), bytes + 0x50);
        }
        return record;
    }

    private static uint HashKey(string text)
    {
        fixed (byte* bytes = Encoding.ASCII.GetBytes(text + "\0"))
        {
            return HashString(null, (sbyte*)bytes);
        }
    }

    /// <summary>
    /// Writes each config's record to the game's presets folder as Name.bin.
    /// </summary>
    internal static List<byte[]> CompilePresets(out int skipped)
    {
        List<byte[]> records = new List<byte[]>();
        skipped = 0;
        foreach (string[] config in ReadConfigs())
        {
            byte[] record = CompilePreset(config);
            if (record == null)
            {
                skipped++;
                continue;
            }
            File.WriteAllBytes(Path.Combine(PresetsFolder(), config[0] + ".bin"), record);
            records.Add(record);
        }
        return records;
    }

    internal static string CompilePresetsOnly()
    {
        int skipped;
        int compiled = CompilePresets(out skipped).Count;
        return "Compiled " + compiled + " presets, skipped " + skipped + ".";
    }

    /// <summary>
    /// Inserts the compiled records at the end of the preset chunk and adds their length to its
    /// size; every other byte stays.
    /// </summary>
    internal static string InjectPresets()
    {
        int chunk;
        byte[] globalB = ReadPresetChunk(out chunk);
        int skipped;
        List<byte[]> records = CompilePresets(out skipped);
        uint size = BitConverter.ToUInt32(globalB, chunk + 4);
        int end = chunk + 8 + (int)size;
        MemoryStream injected = new MemoryStream();
        injected.Write(globalB, 0, end);
        foreach (byte[] record in records)
        {
            injected.Write(record, 0, record.Length);
            size += (uint)record.Length;
        }
        injected.Write(globalB, end, globalB.Length - end);
        byte[] result = injected.ToArray();
        fixed (byte* bytes = result)
        {
            int_to_char_array(size, bytes + chunk + 4);
        }
        File.WriteAllBytes(GlobalBPath(), result);
        return "Injected " + records.Count + " presets, skipped " + skipped + ".";
    }

    /// <summary>
    /// Writes each record of the preset chunk to the game's presets folder, named after the preset
    /// name at 0x28.
    /// </summary>
    internal static string ExportPresets()
    {
        int chunk;
        byte[] globalB = ReadPresetChunk(out chunk);
        int size = RecordSize();
        int count = (int)(BitConverter.ToUInt32(globalB, chunk + 4) / (uint)size);
        for (int index = 0; index < count; index++)
        {
            byte[] record = new byte[size];
            Buffer.BlockCopy(globalB, chunk + 8 + index * size, record, 0, size);
            string name = Encoding.ASCII.GetString(record, 0x28, 32);
            File.WriteAllBytes(Path.Combine(PresetsFolder(), name.Substring(0, (name + "\0").IndexOf('\0')) + ".bin"), record);
        }
        return "Exported " + count + " presets.";
    }
}
