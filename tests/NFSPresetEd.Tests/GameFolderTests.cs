/*
 * Checks game detection, the preset chunk search, backing up and restoring GlobalB, and JDLZ
 * decompression against files written into each test's own folder. Each test builds its GlobalB
 * from Chunk, Concat and Jdlz and reads the result back from disk.
 */
using System.IO;
using System.Text;
using Xunit;

namespace NFSPresetEd.Tests
{
    public class GameFolderTests : GameFolderTest
    {
        /// <summary>
        /// The first chunk takes 8 + 16 = 24 bytes, so the preset chunk's id lies at 0x18.
        /// </summary>
        private static readonly byte[] PlainGlobalB = Concat(Chunk(0x00034600u, new byte[16]), Chunk(PresetChunkId, new byte[0x290]), Chunk(0x00034A11u, new byte[] { 1, 2, 3 }));

        [Fact]
        public void DetectGame_NamesTheGameByItsExecutable()
        {
            // Each executable gets a folder of its own; readme.txt matches neither name and so
            // gives game 0.
            foreach (string executable in new string[] { "NFSC.exe", "speed.exe", "readme.txt" })
            {
                Directory.CreateDirectory(Path.Combine(Root, executable + ".folder"));
                File.WriteAllText(Path.Combine(Root, executable + ".folder", executable), "");
            }
            Assert.Equal(1, Module1.DetectGame(Path.Combine(Root, "NFSC.exe.folder")));
            Assert.Equal(2, Module1.DetectGame(Path.Combine(Root, "speed.exe.folder")));
            // GameExecutable follows the most recent DetectGame call.
            Assert.Equal(Path.Combine(Root, "speed.exe.folder", "speed.exe"), Module1.GameExecutable());
            Assert.Equal(0, Module1.DetectGame(Path.Combine(Root, "readme.txt.folder")));
            Assert.Null(Module1.GameExecutable());
        }

        [Fact]
        public void PresetChunkOffset_IsFoundPastOtherChunks_AndIsMissingWhenCompressedOrAbsent()
        {
            string globalB = OpenGame("speed.exe", PlainGlobalB);
            Assert.Equal(0x18, Module1.PresetChunkOffset());
            File.WriteAllBytes(globalB, Jdlz(PlainGlobalB));
            Assert.Equal(-1, Module1.PresetChunkOffset());
            File.WriteAllBytes(globalB, Chunk(0x00034600u, new byte[16]));
            // With only the 24-byte first chunk, the walk steps to offset 24, where fewer than 8
            // bytes remain, and ends with -1.
            Assert.Equal(-1, Module1.PresetChunkOffset());
        }

        [Fact]
        public void RestoreGlobalB_GivesTheBackupBack_AndIsRefusedWithoutOne()
        {
            string globalB = OpenGame("NFSC.exe", PlainGlobalB);
            // No .bak exists yet, so the File.Copy inside RestoreGlobalB throws.
            Assert.Throws<FileNotFoundException>(() => Module1.RestoreGlobalB());
            Module1.BackupGlobalB();
            File.WriteAllBytes(globalB, new byte[] { 9 });
            Module1.RestoreGlobalB();
            Assert.Equal(PlainGlobalB, File.ReadAllBytes(globalB));
        }

        [Fact]
        public void UnlockGlobalB_DecompressesInPlace_AndLeavesAPlainFileAlone()
        {
            string globalB = OpenGame("NFSC.exe", Jdlz(PlainGlobalB));
            Module1.UnlockGlobalB();
            Assert.Equal(PlainGlobalB, File.ReadAllBytes(globalB));
            InvalidDataException refused = Assert.Throws<InvalidDataException>(() => Module1.UnlockGlobalB());
            Assert.Equal("GlobalB is not compressed.", refused.Message);
            Assert.Equal(PlainGlobalB, File.ReadAllBytes(globalB));
        }

        /// <summary>
        /// Three literals, a copy of the first kind (distance 3, length 15), then one of the second
        /// (distance 17, length 4).
        /// </summary>
        [Fact]
        public void DecompressJdlz_ExpandsBothKindsOfCopy()
        {
            // Flag byte 0x18 makes items four and five copies, and form byte 0x01 gives the first
            // copy the first form: 0x02 0x0C gives length 12 + 3 and distance 2 + 1, and 0x01 0x00
            // gives distance 0 + 17 and length 1 + 3, reading from offset 18 - 17 = 1 to add yzxy.
            byte[] compressed = Concat(Encoding.ASCII.GetBytes("JDLZ"), new byte[] { 2, 0x10, 0, 0, 22, 0, 0, 0, 25, 0, 0, 0 }, new byte[] { 0x18, 0x01, (byte)'x', (byte)'y', (byte)'z', 0x02, 0x0C, 0x01, 0x00 });
            Assert.Equal("xyzxyzxyzxyzxyzxyzyzxy", Encoding.ASCII.GetString(Module1.DecompressJdlz(compressed)));
        }
    }
}
