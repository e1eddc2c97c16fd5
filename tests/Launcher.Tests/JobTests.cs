/*
 * End-to-end tests drive a real Main form through the Ui helpers: start-up checks, play, install
 * and the window buttons. Each test builds a fresh client folder with Ui.Client, sets the shared
 * VarSys state, runs handlers while pumping messages, and checks VarSys.kq, label texts, collected
 * message boxes and files on disk. The fake game written by Ui.Client records its working folder
 * and arguments, so a launch can be checked from the file it leaves.
 */
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;
using Xunit;

namespace Launcher.Tests
{
    public class JobTests
    {
        [Theory]
        [InlineData(true, 0, "Cập nhật phiên bản mới thất bại!")]
        [InlineData(false, 1, "Nhấn \"Cài đặt\" để cài đặt trò chơi.")]
        public void StartChecksTheServerThenOffersPlayOrInstall(bool installed, int mode, string status)
        {
            if (installed) Ui.Client("Bin/Game"); else Ui.Client();
            // Discards boxes left by earlier tests, so only this form's boxes are counted.
            Ui.TakeBoxes();
            using (var form = new Main())
            {
                Ui.Start(form);
                Assert.Equal(mode, VarSys.kq);
                Assert.Equal(status, ((Label)Ui.Field(form, "downloadLbl")).Text);
            }
            var boxes = Ui.TakeBoxes();
            Assert.Contains("Không tìm thấy thông tin máy chủ ip!", boxes);
            Assert.Contains("Không thể kết nối máy chủ!", boxes);
            Assert.Contains("Không thể đọc phiên bản trò chơi!", boxes);
        }

        [Fact]
        public void PlayStartsTheGameFromItsFolderAndCloses()
        {
            string root = Ui.Client("Bin/Game");
            // Sets the state directly instead of running the start-up check.
            VarSys.kq = 0;
            VarSys.checkdown = 999;
            var form = new Main();
            Ui.Handler(form, "pictureBox1_Click");
            string started = Path.Combine(root, "Bin", "started.txt");
            // Waits for the trailing newline as well, because the file can exist before the script
            // has finished writing it.
            Ui.PumpUntil(() => File.Exists(started) && File.ReadAllText(started).EndsWith("\n"));
            // The script writes its working folder and then its arguments, so this shows the game
            // ran from the Bin folder with the -fk argument.
            Assert.Equal(Path.Combine(root, "Bin") + " -fk", File.ReadAllText(started).Trim());
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void PlayWithoutTheGameSaysSoAndStaysOpen()
        {
            string root = Ui.Client("Data/readme");
            VarSys.kq = 0;
            VarSys.checkdown = 999;
            Ui.TakeBoxes();
            using (var form = new Main())
            {
                Ui.Handler(form, "pictureBox1_Click");
                Assert.False(form.IsDisposed);
            }
            // Exactly one box must appear, and its message includes the client root.
            var box = Assert.Single(Ui.TakeBoxes());
            Assert.StartsWith("Không tìm thấy file chạy game: " + root, box);
        }

        /// <summary>
        /// Builds a client zip in memory. The zero-byte padding entry lets a test make an archive
        /// larger than a fresh one.
        /// </summary>
        static byte[] Zip(string game, int padding)
        {
            var zipped = new MemoryStream();
            using (var zip = new ZipFile())
            {
                zip.AddEntry("Bin/Game", game);
                zip.AddEntry("Data/a.txt", "data");
                zip.AddEntry("Data/padding", new byte[padding]);
                zip.Save(zipped);
            }
            return zipped.ToArray();
        }

        // The server lists the parts, already all in the folder, so none is downloaded; a longer client.zip
        // may be left from an earlier attempt.
        [Theory]
        [InlineData(false, false)]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void InstallJoinsThePartsInOrderUnpacksAndWritesTheVersion(bool broken, bool earlierZip)
        {
            string root = Ui.Client();
            File.WriteAllText(Path.Combine(root, "(version)"), "Name=client\nClientVer=0\n");
            // This earlier zip is padded by 100000 bytes, so it is longer than the new archive and
            // must not leave stale data behind.
            if (earlierZip) File.WriteAllBytes(Path.Combine(root, "client.zip"), Zip("old", 100000));
            // 3000 zero bytes are not a valid zip, so unpacking fails.
            byte[] bytes = broken ? new byte[3000] : Zip("game", 0);
            VarSys.clientFile.Clear();
            // Rounding the part size up means 12 parts always cover every byte. For 3000 bytes,
            // parts of 251 give 11*251 = 2761, and the last part takes 239. With small zips the
            // last parts can start past the end, so Max(0, ...) writes them empty.
            int part = bytes.Length / 12 + 1;
            // Parts are written and listed from 12 down to 1, so the list runs opposite to the
            // join order that the test expects.
            for (int i = 11; i >= 0; i--)
            {
                using (var output = File.Create(Path.Combine(root, string.Format("client.{0:00}.zip.bin", i + 1))))
                    output.Write(bytes, i * part, System.Math.Max(0, System.Math.Min(part, bytes.Length - i * part)));
                string name = string.Format("client.{0:00}.zip.bin", i + 1);
                // Each entry is the part's file name and its MD5 joined by a semicolon. Because
                // the hashes match, no part is downloaded.
                VarSys.clientFile.Add(name + ";" + XuLyFile.GetMD5HashFromFile(Path.Combine(root, name)));
            }
            // Mode 1 is the install mode seen in the start-up test. Version 7 is what the version
            // file must end up with.
            VarSys.kq = 1;
            VarSys.clientFullVer = 7;
            using (var form = new Main())
            {
                Ui.Start(form);
                Ui.Handler(form, "pictureBox1_Click");
                Ui.PumpUntil(() => !Ui.Busy(form, "downloadClient") && !Ui.Busy(form, "downloadUpdate"));
                // A failed install leaves the launcher in install mode.
                Assert.Equal(broken ? 1 : 0, VarSys.kq);
                if (broken)
                {
                    Assert.Equal("Cài đặt trò chơi thất bại !", ((Label)Ui.Field(form, "downloadLbl")).Text);
                    return;
                }
            }
            Assert.Equal("game", File.ReadAllText(Path.Combine(root, "Bin", "Game")));
            Assert.Equal("data", File.ReadAllText(Path.Combine(root, "Data", "a.txt")));
            Assert.Equal(new[] { "Name=client", "ClientVer=7" }, File.ReadAllLines(Path.Combine(root, "(version)")));
            // After a successful install no part files or client.zip remain.
            Assert.Empty(Directory.GetFiles(root, "*.bin"));
            Assert.False(File.Exists(Path.Combine(root, "client.zip")));
        }

        [Fact]
        public void WindowButtonsHoverAndClose()
        {
            Ui.Client();
            var form = new Main();
            Ui.Start(form);
            var close = (Button)Ui.Field(form, "closeBtn");
            Ui.Handler(form, "closeBtn_MouseEnter");
            // Hovering sets a background image on the close button.
            Assert.NotNull(close.BackgroundImage);
            Ui.Handler(form, "closeBtn_Click");
            Ui.PumpUntil(() => form.IsDisposed);
        }
    }
}
