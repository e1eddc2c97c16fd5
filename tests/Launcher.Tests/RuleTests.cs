/*
 * Unit tests for the launcher's smaller rules: client layout detection, zip entry containment,
 * progress bar clamping, the MakefileNew file format, file saving and file hashing. Most tests
 * call the code directly. The private containment check is reached through Ui.Call.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Launcher.Tests
{
    public class RuleTests
    {
        [Theory]
        [InlineData("Bin/Game", "", "Legacy", "")]
        [InlineData("BinRelease/KL3DClient.exe", "", "KiemLongPC", "")]
        [InlineData("Bin/Game.exe", "Bin", "Legacy", "")]
        [InlineData("BinRelease/KL3DClient", "BinRelease", "KiemLongPC", "")]
        [InlineData("_Patch_/LoginServer.txt", "", "KiemLongPC", "")]
        [InlineData("Bin/readme", "Bin", "Legacy", "Bin")]
        public void DetectsTheClientLayoutAndItsRoot(string file, string launcherFolder, string profile, string rootFolder)
        {
            string root = Ui.Client(file);
            // Moves the launcher into a subfolder after Ui.Client has set it to the root.
            VarSys.launcherDir = Path.Combine(root, launcherFolder);
            VarSys.DetectClientProfile();
            Assert.Equal(profile, VarSys.clientProfile.Name);
            Assert.Equal(Path.Combine(root, rootFolder).TrimEnd('/'), VarSys.localDir);
        }

        [Theory]
        [InlineData("Bin/Game", true)]
        [InlineData("../evil.txt", false)]
        [InlineData("Bin/../../evil.txt", false)]
        [InlineData("../client-evil/x.txt", false)]
        public void ExtractsOnlyEntriesInsideTheClientFolder(string entry, bool inside)
        {
            string root = Path.Combine(Path.GetTempPath(), "client");
            // Passing a Type makes Ui.Call invoke the static private method.
            Assert.Equal(inside, Ui.Call(typeof(Main), "IsEntryInsideFolder", root, entry));
        }

        [Fact]
        public void ProgressBarHoldsItsValueBetweenItsBounds()
        {
            // Out-of-range values clamp to the nearest bound, and in-range values are kept.
            var bar = new ColorProgressBar { Minimum = 0, Maximum = 100 };
            bar.Value = 130;
            Assert.Equal(100, bar.Value);
            bar.Value = -5;
            Assert.Equal(0, bar.Value);
            bar.Value = 45;
            Assert.Equal(45, bar.Value);
        }

        [Fact]
        public void MakefileNewWritesHeaderLengthChecksumAndData()
        {
            string path = Path.GetTempFileName();
            byte[] data = { 1, 2, 250 };
            Assert.True(BinaryReadWriteClass.MakefileNew(data, path));
            byte[] file = File.ReadAllBytes(path);
            // Three data bytes plus a 28-byte header give 31 bytes. Byte 20 holds that length when
            // it fits in one byte.
            Assert.Equal(31, file.Length);
            Assert.Equal(0x84, file[0]);
            Assert.Equal(31, file[20]);
            Assert.Equal(new byte[] { 0x9E, 0xC7, 0x96 }, file.Skip(21).Take(3));
            // The checksum at offset 24 is the byte sum of header bytes 0–19 and 21–23 plus the
            // data. It leaves out the length byte and the checksum itself.
            uint sum = (uint)file.Take(20).Concat(file.Skip(21).Take(3)).Concat(data).Sum(b => b);
            Assert.Equal(sum, BitConverter.ToUInt32(file, 24));
            Assert.Equal(data, file.Skip(28));

            // Over 255 bytes the length, less 12, takes two bytes.
            Assert.True(BinaryReadWriteClass.MakefileNew(new byte[300], path));
            // Here bytes 20 and 21 hold the value high byte first: 0x013C = 316.
            Assert.Equal(new byte[] { 0x01, 0x3c }, File.ReadAllBytes(path).Skip(20).Take(2));
        }

        [Fact]
        public void SaveDataReplacesALongerFile()
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[] { 9, 9, 9, 9 });
            Assert.True(BinaryReadWriteClass.SaveData(path, new byte[] { 1, 2 }));
            // Only the two new bytes may remain, so a save must truncate and not merely overwrite
            // the start of the file.
            Assert.Equal(new byte[] { 1, 2 }, File.ReadAllBytes(path));
        }

        [Fact]
        public void HashesAFileThatAnotherReaderHoldsOpen()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "abc");
            // The open stream shares read access only, so each hash method must open the file for
            // reading alone. The expected values are the standard MD5 and SHA-1 digests of "abc".
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Assert.Equal("900150983cd24fb0d6963f7d28e17f72", BinaryReadWriteClass.GetMD5HashFromFile(path));
                Assert.Equal("900150983cd24fb0d6963f7d28e17f72", BinaryReadWriteClass.checkMD5(path));
                Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", BinaryReadWriteClass.GetSHA1HashFromFile(path));
            }
        }
    }
}
