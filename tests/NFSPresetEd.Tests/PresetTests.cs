/*
 * Checks the VLT key hash and the path from config to record: ReadConfigs parses the .ini files,
 * CompilePresetsOnly writes one Name.bin per usable config, InjectPresets appends the records to
 * GlobalB's preset chunk, and ExportPresets splits that chunk back into files. Each test first
 * opens a Most Wanted or Carbon game folder, which fixes the record size, 0x290 or 0x600, and the
 * Config and Presets subfolders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

namespace NFSPresetEd.Tests
{
    public class PresetTests : GameFolderTest
    {
        /// <summary>
        /// Pvehicle is left empty, so its key is the hash of the empty string.
        /// </summary>
        private const string Good = "[PRESET]\nName=MY_RX8\nModel=RX8\nFrontend=pvehicle\nPvehicle=\n";

        [Fact]
        public unsafe void HashString_GivesTheGamesVltKeys()
        {
            fixed (byte* pvehicle = Encoding.ASCII.GetBytes("pvehicle\0"))
            fixed (byte* empty = new byte[1])
            {
                Assert.Equal(0x4A97EC8Fu, Module1.HashString(null, (sbyte*)pvehicle));
                // A lone terminator hashes to 0, so an empty Frontend or Pvehicle leaves its key
                // bytes zero.
                Assert.Equal(0u, Module1.HashString(null, (sbyte*)empty));
            }
        }

        [Fact]
        public void ReadConfigs_TakesTheFourKeysOfEachIni()
        {
            OpenGame("speed.exe", new byte[0]);
            // The header, the comment and Color= are ignored, and the spaces around both the key
            // and the value of Pvehicle are trimmed.
            WriteConfig("a.ini", "[PRESET]\n; a comment\nColor=red\nPvehicle = gti \nName=MY_GTI\nModel=GTI\nFrontend=gti\n");
            WriteConfig("b.ini", "Name=ONLY_NAME\n");
            // c.txt is not matched by the *.ini filter, so only two configs come back, a.ini
            // before b.ini by ordinal sort.
            WriteConfig("c.txt", "Name=NOT_A_CONFIG\n");
            List<string[]> configs = Module1.ReadConfigs();
            Assert.Equal(new string[] { "MY_GTI", "GTI", "gti", "gti" }, configs[0]);
            // Keys missing from a file stay empty strings.
            Assert.Equal(new string[] { "ONLY_NAME", "", "", "" }, configs[1]);
            Assert.Equal(2, configs.Count);
        }

        [Fact]
        public void CompilePresetsOnly_WritesARecordPerConfig_AndSkipsAnEmptyOrLongName()
        {
            // An empty GlobalB is enough, since compiling reads only the config folder.
            OpenGame("speed.exe", new byte[0]);
            WriteConfig("a.ini", Good);
            WriteConfig("b.ini", "Name=NO_MODEL\nModel=\n");
            // A 32-character name is one past the limit of 31 and is skipped like the empty Model
            // above.
            WriteConfig("c.ini", "Name=" + new string('N', 32) + "\nModel=RX8\n");
            Assert.Equal("Compiled 1 presets, skipped 2.", Module1.CompilePresetsOnly());
            Assert.Equal(new string[] { "MY_RX8.bin" }, Array.ConvertAll(Directory.GetFiles(Module1.PresetsFolder()), Path.GetFileName));
            byte[] expected = new byte[0x290];
            Encoding.ASCII.GetBytes("RX8").CopyTo(expected, 0x08);
            Encoding.ASCII.GetBytes("MY_RX8").CopyTo(expected, 0x28);
            // The test expects the key of pvehicle, 0x4A97EC8F, low byte first at 0x48; the empty
            // Pvehicle leaves 0x50 zero.
            new byte[] { 0x8F, 0xEC, 0x97, 0x4A }.CopyTo(expected, 0x48);
            Assert.Equal(expected, File.ReadAllBytes(Path.Combine(Module1.PresetsFolder(), "MY_RX8.bin")));
        }

        [Fact]
        public void InjectThenExport_GivesBackTheCompiledRecords_AndKeepsTheOtherBytes()
        {
            byte[] before = Chunk(0x00034600u, new byte[] { 1, 2, 3, 4 });
            byte[] stock = new byte[0x600];
            Encoding.ASCII.GetBytes("STOCK").CopyTo(stock, 0x28);
            byte[] after = Chunk(0x00034A11u, new byte[] { 5, 6, 7, 8 });
            // The first chunk takes 12 bytes, so the preset chunk starts at 12 and holds one
            // 0x600-byte Carbon record named STOCK at 0x28.
            string globalB = OpenGame("NFSC.exe", Concat(before, Chunk(PresetChunkId, stock), after));
            WriteConfig("a.ini", Good);
            WriteConfig("b.ini", Good.Replace("MY_RX8", "MY_M3"));
            Assert.Equal("Injected 2 presets, skipped 0.", Module1.InjectPresets());
            byte[] first = File.ReadAllBytes(Path.Combine(Module1.PresetsFolder(), "MY_RX8.bin"));
            byte[] second = File.ReadAllBytes(Path.Combine(Module1.PresetsFolder(), "MY_M3.bin"));
            // Both records land after STOCK, the chunk size grows from 0x600 to 0x1800, and the
            // chunks before and after stay byte for byte.
            Assert.Equal(Concat(before, Chunk(PresetChunkId, Concat(stock, first, second)), after), File.ReadAllBytes(globalB));

            Directory.Delete(Module1.PresetsFolder(), true);
            Directory.CreateDirectory(Module1.PresetsFolder());
            // With the size at 0x1800, ExportPresets counts 0x1800 / 0x600 = 3 records and names
            // each after its text at 0x28.
            Assert.Equal("Exported 3 presets.", Module1.ExportPresets());
            Assert.Equal(stock, File.ReadAllBytes(Path.Combine(Module1.PresetsFolder(), "STOCK.bin")));
            Assert.Equal(first, File.ReadAllBytes(Path.Combine(Module1.PresetsFolder(), "MY_RX8.bin")));
            Assert.Equal(second, File.ReadAllBytes(Path.Combine(Module1.PresetsFolder(), "MY_M3.bin")));
        }

        [Fact]
        public void InjectAndExport_RefuseACompressedGlobalBOrOneWithoutPresetChunk()
        {
            byte[] noPresets = Chunk(0x00034600u, new byte[] { 1, 2, 3, 4 });
            string globalB = OpenGame("NFSC.exe", Jdlz(noPresets));
            WriteConfig("a.ini", Good);
            Assert.Equal("GlobalB is compressed. Unlock it first.", Assert.Throws<InvalidDataException>(() => Module1.InjectPresets()).Message);
            Assert.Throws<InvalidDataException>(() => Module1.ExportPresets());
            Assert.Equal(Jdlz(noPresets), File.ReadAllBytes(globalB));
            // ReadPresetChunk throws before CompilePresets runs, so neither GlobalB nor the
            // presets folder changes.
            Assert.Empty(Directory.GetFiles(Module1.PresetsFolder()));

            File.WriteAllBytes(globalB, noPresets);
            Assert.Equal("GlobalB holds no preset chunk.", Assert.Throws<InvalidDataException>(() => Module1.InjectPresets()).Message);
            Assert.Equal("GlobalB holds no preset chunk.", Assert.Throws<InvalidDataException>(() => Module1.ExportPresets()).Message);
            Assert.Equal(noPresets, File.ReadAllBytes(globalB));
        }
    }
}
