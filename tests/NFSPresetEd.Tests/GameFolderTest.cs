using System;
using System.IO;
using Xunit;

// The tests change the working directory and Module1's detected game, which are one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NFSPresetEd.Tests
{
    /// <summary>
    /// Each test works in a folder of its own, which is also the working directory that the
    /// program's Config and Presets folders are relative to.
    /// </summary>
    public abstract class GameFolderTest : IDisposable
    {
        protected const uint PresetChunkId = 0x00030220u;

        protected readonly string Root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        private readonly string previous = Environment.CurrentDirectory;

        protected GameFolderTest()
        {
            Directory.CreateDirectory(Root);
            Environment.CurrentDirectory = Root;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previous;
            Directory.Delete(Root, true);
        }

        /// <summary>
        /// Opens a game folder holding the executable and GLOBAL/GLOBALB.LZC, beside the program's
        /// Config and Presets folders of that game. Returns the GlobalB path.
        /// </summary>
        protected string OpenGame(string executable, byte[] globalB)
        {
            string folder = Path.Combine(Root, "Game");
            Directory.CreateDirectory(Path.Combine(folder, "GLOBAL"));
            File.WriteAllText(Path.Combine(folder, executable), "");
            File.WriteAllBytes(Path.Combine(folder, "GLOBAL", "GLOBALB.LZC"), globalB);
            Module1.DetectGame(folder);
            Directory.CreateDirectory(Module1.ConfigFolder());
            Directory.CreateDirectory(Module1.PresetsFolder());
            return Module1.GlobalBPath();
        }

        protected static byte[] Chunk(uint id, byte[] data)
        {
            MemoryStream chunk = new MemoryStream();
            chunk.Write(BitConverter.GetBytes(id), 0, 4);
            chunk.Write(BitConverter.GetBytes(data.Length), 0, 4);
            chunk.Write(data, 0, data.Length);
            return chunk.ToArray();
        }

        protected static byte[] Concat(params byte[][] parts)
        {
            MemoryStream result = new MemoryStream();
            foreach (byte[] part in parts)
            {
                result.Write(part, 0, part.Length);
            }
            return result.ToArray();
        }

        /// <summary>
        /// JDLZ of literals alone: two zero flag bytes, eight literals, then a zero flag byte
        /// before each further eight.
        /// </summary>
        protected static byte[] Jdlz(byte[] data)
        {
            MemoryStream body = new MemoryStream();
            body.WriteByte(0);
            for (int index = 0; index < data.Length; index++)
            {
                if (index % 8 == 0)
                {
                    body.WriteByte(0);
                }
                body.WriteByte(data[index]);
            }
            return Concat(new byte[] { (byte)'J', (byte)'D', (byte)'L', (byte)'Z', 2, 0x10, 0, 0 }, BitConverter.GetBytes(data.Length), BitConverter.GetBytes(16 + (int)body.Length), body.ToArray());
        }

        protected static void WriteConfig(string name, string text)
        {
            File.WriteAllText(Path.Combine(Module1.ConfigFolder(), name), text);
        }
    }
}
