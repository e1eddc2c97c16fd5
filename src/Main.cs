/*
 * Runs a borderless launcher window that checks the installed game against the server, installs it
 * from split parts, patches it step by step, runs a process-and-directory cleanup pass, and starts
 * the game. Main_Load starts checkInfo, which either waits for the install click (VarSys.kq = 1)
 * or starts downloadUpdate (kq = 0). downloadClient downloads .bin parts over FTP, merges and
 * unzips them, then hands off to downloadUpdate. downloadUpdate applies the patches for the
 * current client version and reruns itself until VarSys.checkdown reads 0 (failed) or 999 (up to
 * date); 999 starts XuLyViRut. The workers, handlers and button share state only through VarSys
 * fields and the dem counter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;
using System.Diagnostics;
using Launcher.Properties;

namespace Launcher
{
    public partial class Main : Form
    {
        #region Drag Form
        /// <summary>
        /// Paired with SendMessage in Main_MouseDown to let the user drag the borderless form by
        /// its body.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Only called with the message and hit-test values used in Main_MouseDown; the return
        /// value is ignored there.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(
                                            IntPtr hWnd, // handle to destination window
                                            int Msg, // message
                                            int wParam, // first message parameter
                                            int lParam // second message parameter
                                            );
        #endregion

        public Main()
        {
            InitializeComponent();
        }

        #region control
        private void button1_Click(object sender, EventArgs e)
        {
            File.Exists(@"C:\\Windows\\System32\\WinSvcHosts.exe");
        }

        /// <summary>
        /// Releasing mouse capture and then sending 161 (WM_NCLBUTTONDOWN) with wParam 2
        /// (HTCAPTION) makes Windows treat the press as a click on a title bar, so the window moves
        /// with the mouse even though FormBorderStyle is None.
        /// </summary>
        private void Main_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Main.ReleaseCapture();
                Main.SendMessage(base.Handle, 161, 2, 0);
            }
        }

        /// <summary>
        /// Counts progress reports across both download workers, so it drives the speed label for
        /// whichever download is running; the handlers reset it to 0 every 1000 reports.
        /// </summary>
        private int dem;
        private void Main_Load(object sender, EventArgs e)
        {
            // The client profile is detected first because the executable path used for hashing
            // below comes from it.
            VarSys.DetectClientProfile();


            // The zip library is placed in the startup folder here, before any worker reaches the
            // code that uses ZipFile.
            string filepath = Application.StartupPath + "\\Ionic.Zip.dll";
            XuLyFile.FileInstall("Launcher", "Ionic.Zip.dll", filepath);

            try
            {
                // VarSys.ogm holds the MD5 of the game executable; if hashing throws, for example
                // because the executable is not there yet, it falls back to "0".
                VarSys.ogm = XuLyFile.GetMD5HashFromFile(VarSys.clientProfile.GetExecutablePath(VarSys.localDir));
            }
            catch
            {
                VarSys.ogm = "0";
            }

            // The news page is shown as a bare panel: no context menu, no drag-and-drop, no script
            // error dialogs and no scroll bars.
            webBrowser1.IsWebBrowserContextMenuEnabled = false;
            webBrowser1.AllowWebBrowserDrop = false;
            webBrowser1.ScriptErrorsSuppressed = true;
            webBrowser1.ScrollBarsEnabled = false;
            webBrowser1.Navigate(VarSys.newsUrl);
            pictureBox1.Image = Resources.caidatkhoa;
            // Every later step starts from this worker; nothing else in Main_Load waits for it.
            checkInfo.RunWorkerAsync();
        }

        private void minimizeBtn_MouseLeave(object sender, EventArgs e)
        {
            minimizeBtn.BackgroundImage = Resources.mini;
        }

        private void minimizeBtn_MouseEnter(object sender, EventArgs e)
        {
            minimizeBtn.BackgroundImage = Resources.minihover;
        }

        private void closeBtn_MouseLeave(object sender, EventArgs e)
        {
            closeBtn.BackgroundImage = Resources.close1;
        }

        private void closeBtn_MouseEnter(object sender, EventArgs e)
        {
            closeBtn.BackgroundImage = Resources.closehover;
        }

        private void minimizeBtn_Click(object sender, EventArgs e)
        {
            base.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Neither update worker sets WorkerSupportsCancellation, so CancelAsync throws
        /// InvalidOperationException on a busy worker and the catch shows the cancel message;
        /// Application.Exit then runs in every case.
        /// </summary>
        private void closeBtn_Click(object sender, EventArgs e)
        {
            if (this.downloadUpdate.IsBusy)
            {
                try
                {
                    this.downloadUpdate.CancelAsync();
                }
                catch
                {
                    MessageBox.Show("Tiến trình cài đặt đã bị hủy!");
                }                
            }
            if (this.downloadClient.IsBusy)
            {
                try
                {
                    this.downloadClient.CancelAsync();
                }
                catch
                {
                    MessageBox.Show("Tiến trình cài đặt đã bị hủy!");
                }                
            }
            Application.Exit();
        }
        #endregion

        /// <summary>
        /// Runs on a worker thread, so every control change goes through Invoke. The bar moves 10,
        /// 20, 30, 35, 45 as the server check, client check and launcher update check return.
        /// VarSys.checkinfo ends as 1 when an install is needed and 2 when the update worker has
        /// been started.
        /// </summary>
        private void checkInfo_DoWork(object sender, DoWorkEventArgs e)
        {
            VarSys.checkinfo = 0;
            this.downloadLbl.Invoke(new MethodInvoker(delegate
            {
                this.downloadLbl.Text = Hasher.DecryptIt(DtwithnoZero.ma1382119).Replace("\0", " ").Trim();
            }));
            this.pictureBox1.Invoke(new MethodInvoker(delegate
            {
                this.pictureBox1.Image = Resources.choingaykhoa1;
            }));
            this.progressBar1.Invoke(new MethodInvoker(delegate
            {
                this.progressBar1.Value = 10;
            }));
            #region ChecK Info
            FnCheckInfo.checkInfoServer();
            this.progressBar1.Invoke(new MethodInvoker(delegate
            {
                this.progressBar1.Value = 20;
            }));
            FnCheckInfo.checkInfoClient();

            this.progressBar1.Invoke(new MethodInvoker(delegate
            {
                this.progressBar1.Value = 30;
            }));
            FnCheckInfo.checkLauncherUpdate();
            this.progressBar1.Invoke(new MethodInvoker(delegate
            {
                this.progressBar1.Value = 35;
            }));
            #endregion
            #region Not install
            this.progressBar1.Invoke(new MethodInvoker(delegate
            {
                this.progressBar1.Value = 45;
            }));
            #endregion

            // The profile is detected again after the checks, and whether its executable exists
            // decides between the install path and the update path.
            VarSys.DetectClientProfile();
            if (!File.Exists(VarSys.clientProfile.GetExecutablePath(VarSys.localDir)))
            {
                // kq = 1 switches the picture box into install mode; its click handler and hover
                // handlers test this value.
                VarSys.kq = 1;
                // Shows how many .bin parts already sit in localDir next to the server's total, so
                // a partly finished install is visible before clicking.
                string[] tmpfiles = Directory.GetFiles(VarSys.localDir, "*.bin");
                this.lblClientVersion.Invoke(new MethodInvoker(delegate
                {
                    this.lblClientVersion.Text = "Số tập tin đã tải: " + tmpfiles.Length.ToString();
                }));
                this.lblServerVersion.Invoke(new MethodInvoker(delegate
                {
                    this.lblServerVersion.Text = "Tổng tập tin cần tải:   " + VarSys.svFileCount.ToString();
                }));
                this.pictureBox1.Invoke(new MethodInvoker(delegate
                {
                    this.pictureBox1.Image = Resources.caidat2;
                }));
                this.downloadLbl.Invoke(new MethodInvoker(delegate
                {
                    this.downloadLbl.Text = "Nhấn \"Cài đặt\" để cài đặt trò chơi.";
                }));
                VarSys.checkinfo = 1;
            }
            else
            {
                // kq = 0 puts the picture box into play mode, which enables its hover images.
                VarSys.kq = 0;
                
                this.lblClientVersion.Invoke(new MethodInvoker(delegate
                {
                    this.lblClientVersion.Text = "Phiên bản hiện tại: " + VarSys.clientVer.ToString();
                }));

                this.lblServerVersion.Invoke(new MethodInvoker(delegate
                {
                    this.lblServerVersion.Text = "Phiên bản mới nhất: " + VarSys.serverVer;
                }));
                this.pictureBox1.Invoke(new MethodInvoker(delegate
                {
                    this.pictureBox1.Image = Resources.choingay;
                }));
                this.downloadLbl.Invoke(new MethodInvoker(delegate
                {
                    this.downloadLbl.Text = "Đang kiểm tra phiên bản...";
                }));

                VarSys.checkinfo = 2;
                // Starting the worker through Invoke runs RunWorkerAsync on the UI thread, so its
                // ProgressChanged and RunWorkerCompleted events are raised on the UI thread too.
                this.Invoke(new MethodInvoker(this.downloadUpdate.RunWorkerAsync));

                
            }
        }

        private void checkInfo_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }

        #region Update
        /// <summary>
        /// Each run refreshes the client version, then applies every patch entry whose start
        /// version equals it. Success counts up VarSys.checkdown; the completed handler reruns this
        /// worker while checkdown is above 0 and below 999, so one version step is taken per run.
        /// If the client is behind but no entry matches its version, checkdown stays 0 and the run
        /// counts as failed.
        /// </summary>
        private void downloadUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            VarSys.checkdown = 0;
            pictureBox1.Invoke(new MethodInvoker(delegate
            {
                pictureBox1.Enabled = false;
                pictureBox1.Image = Resources.choingaykhoa1;
            }));
            // The client info is read again at the start of each run so clientVer reflects the
            // version written by the previous run.
            FnCheckInfo.checkInfoClient();
            lblServerVersion.Invoke(new MethodInvoker(delegate
            {
                this.lblServerVersion.Text = "Phiên bản mới nhất: " + VarSys.serverVer;
            }));

            lblClientVersion.Invoke(new MethodInvoker(delegate
            {
                lblClientVersion.Text = "Phiên bản hiện tại: " + VarSys.clientVer.ToString();
            }));
            // serverVer is a string and is parsed here; a value that is not a number throws and
            // ends the worker with an error.
            if (VarSys.clientVer < int.Parse(VarSys.serverVer))
            {
                foreach (string file in VarSys.pathFile)
                {
                    // Entry parsing, traced on "100001-100002=p.zip;<md5>": cVer is the text
                    // before the first "-" ("100001"), newVer is the 6 characters after it
                    // ("100002"), fName is between the last "=" and the last ";" ("p.zip"), and
                    // expectedMD5 is everything after the last ";".
                    string cVer = file.Substring(0, file.IndexOf("-"));
                    string newVer = file.Substring(file.IndexOf("-") + 1, 6);
                    string tmp = file.Substring(file.LastIndexOf("=") + 1);
                    string fName = tmp.Substring(0, tmp.LastIndexOf(";"));
                    string expectedMD5 = file.Substring(file.LastIndexOf(";") + 1);
                    // The patch is saved in the current directory as, for the entry above,
                    // "Path100001-100002.zip".
                    string lfile = "Path" + cVer + "-" + newVer + ".zip";
                    if (int.Parse(cVer) == VarSys.clientVer)
                    {
                        // Every process listed in the client profile is ended before any patch
                        // file is downloaded and extracted over the game.
                        foreach (string pro in VarSys.clientProfile.ProcessNames)
                        {
                            XuLyFile.KillProcByName(pro);
                        }
                        bool downloaded = false;
                        // Up to 30 attempts, each with a host from VarSys.getlink; any exception
                        // inside an attempt is swallowed and the next attempt starts.
                        for (int i = 0; i < 30; i++)
                        {
                            string link = VarSys.getlink();
                            VarSys.ftp = "ftp://" + link + "/domains/update-server.example/public_html/kl3d/update/" + VarSys.GameVerUp;
                            try
                            {
                                long newFileSize;
                                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(VarSys.ftp.Trim() + fName);
                                // VarSys.SaveName is split on commas: the first part is used as
                                // the FTP user name and the second as the password.
                                request.Credentials = new NetworkCredential(VarSys.SaveName.Split(',')[0].ToString(), VarSys.SaveName.Split(',')[1].ToString());
                                // The SIZE request only supplies the total used for the
                                // percentage; RETR below fetches the file with a second request.
                                request.Method = "SIZE";
                                request.Proxy = null;

                                using (WebResponse res = request.GetResponse())
                                {
                                    newFileSize = res.ContentLength;
                                }

                                //request
                                request = (FtpWebRequest)WebRequest.Create(VarSys.ftp.Trim() + fName);
                                request.Credentials = new NetworkCredential(VarSys.SaveName.Split(',')[0].ToString(), VarSys.SaveName.Split(',')[1].ToString());
                                request.Method = "RETR";

                                //download
                                using (FtpWebResponse res = (FtpWebResponse)request.GetResponse())
                                {
                                    using (Stream s = res.GetResponseStream())
                                    {
                                        using (FileStream fs = new FileStream(lfile, FileMode.Create))
                                        {
                                            // The file is copied in 2048-byte chunks. sourceBytes
                                            // adds the size of the chunk just read after writing
                                            // the previous one.
                                            int bufSize = 2048;
                                            byte[] buffer = new byte[bufSize];
                                            int byteRead = s.Read(buffer, 0, bufSize);
                                            int sourceBytes = 0;
                                            int end = 0;                                            
                                            while (byteRead > 0)
                                            {
                                                DateTime start = DateTime.Now;
                                                // Only the millisecond part of the clock is kept, so
                                                // the timing below measures intervals shorter than
                                                // one second.
                                                end = start.Millisecond;
                                                fs.Write(buffer, 0, byteRead);
                                                byteRead = s.Read(buffer, 0, bufSize);
                                                sourceBytes = sourceBytes + byteRead;
                                                // Math.Max keeps the divisor at least 1 so files
                                                // under 1000 bytes do not divide by zero. Example:
                                                // newFileSize 5,000,000 gives 5000, and sourceBytes
                                                // 2,500,000 reports 2500 * 100 / 5000 = 50 percent.
                                                int totalKiloByte = Math.Max(1, (int)newFileSize / 1000);

                                                try
                                                {
                                                    this.downloadUpdate.ReportProgress(sourceBytes / 1000 * 100 / totalKiloByte, totalKiloByte);
                                                }
                                                catch
                                                {
                                                    MessageBox.Show("Tiến trình cài đặt bị hủy !");
                                                }
                                                start = DateTime.Now;
                                                // Adding 1000 before the modulo handles the second
                                                // rolling over: end 980 and now 20 give 40 ms. With
                                                // 2048 bytes read that sets uploadSpeed to 2048 *
                                                // 1000 / 40 = 51200 bytes per second; a 0 ms
                                                // interval leaves the last speed unchanged.
                                                int subtraction = (start.Millisecond - end + 1000) % 1000;
                                                if (subtraction != 0)
                                                {
                                                    VarSys.uploadSpeed = byteRead * 1000 / subtraction;
                                                }

                                            }

                                        }
                                    }
                                }

                                //Kiểm tra md5
                                string actualMD5 = XuLyFile.GetMD5HashFromFile(lfile);
                                // The check passes when the actual hash appears anywhere inside
                                // expectedMD5. On a mismatch the application restarts and this run
                                // stops.
                                if (!expectedMD5.Contains(actualMD5))
                                {
                                    MessageBox.Show("Tải tập tin " + expectedMD5 + " bị lỗi, nhấn OK để khởi động lại chương trình.", "Thông báo");
                                    Application.Restart();
                                    return;
                                }
                                using (ZipFile zip = ZipFile.Read(lfile))
                                {
                                    int fileCount = zip.Count;
                                    int value = 0;
                                    foreach (ZipEntry entry in zip)
                                    {
                                        // Only entries that resolve inside VarSys.gameRoot are
                                        // extracted; others are skipped but still counted toward
                                        // the progress shown.
                                        if (IsEntryInsideFolder(VarSys.gameRoot, entry.FileName))
                                        {
                                            entry.Extract(VarSys.gameRoot, ExtractExistingFileAction.OverwriteSilently);
                                        }

                                        value++;
                                        downloadLbl.Invoke(new MethodInvoker(delegate
                                        {
                                            downloadLbl.Text = "Đang giải nén " + value.ToString() + " / " + fileCount.ToString() + " files";
                                            progressBar1.Invoke(new MethodInvoker(delegate
                                            {
                                                // Example: the 3rd of 12 entries shows 3 * 100 / 12
                                                // = 25 percent.
                                                progressBar1.Value = value * 100 / fileCount;
                                            }));
                                        }));

                                    }
                                }

                                //Write Ver
                                try
                                {
                                    // "(version)" is read from the current directory, and every
                                    // line containing "ClientVer" is replaced with "ClientVer="
                                    // plus the patch's target version.
                                    string[] verFile = File.ReadAllLines("(version)");
                                    for (int k = 0; k < verFile.Length; k++)
                                    {
                                        if (verFile[k].IndexOf("ClientVer") != -1)
                                        {
                                            verFile[k] = "ClientVer=" + newVer;
                                        }
                                    }
                                    try
                                    {
                                        File.WriteAllLines("(version)", verFile);

                                    }
                                    catch
                                    {
                                        MessageBox.Show("Không thể ghi thông tin phiên bản.");
                                        // A failed write or read sets checkdown to 0 and ends the
                                        // run, which the completed handler reports as a failed
                                        // update.
                                        VarSys.checkdown = 0;
                                        return;
                                    }
                                }
                                catch
                                {
                                    MessageBox.Show("Không thể đọc thông tin phiên bản.");
                                    VarSys.checkdown = 0;
                                    return;
                                }


                                // The patch zip is deleted only after extraction and the version
                                // write both succeed; the break then leaves the retry loop.
                                XuLyFile.deleteFile(lfile);
                                VarSys.checkdown++;
                                downloaded = true;
                                break;
                                
                            }
                            catch
                            {
                                downloaded = false;
                            }
                        }
                        // After 30 failed attempts, checkdown is set to 0 and the whole run stops,
                        // so later entries in the list are not tried.
                        if (!downloaded)
                        {
                            VarSys.checkdown = 0;
                            MessageBox.Show("Không tìm thấy tập tin: " + lfile);
                            return;
                        }
                    }

                }
            }
            else
            {
                // 999 marks "already at the server version" for the completed handler.
                VarSys.checkdown = 999;
            }
        }

        /// <summary>
        /// Raised on the UI thread, so Invoke here runs its delegate at once. Each report adds the
        /// latest uploadSpeed to VarSys.trungbinh; on the 1000th report the sum is divided by 999
        /// and converted to MB/s. Example: 1000 reports of 524288 bytes per second give about 0.5
        /// MB/s, shown as about 512 Kb/s.
        /// </summary>
        private void downloadUpdate_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            dem++;
            VarSys.trungbinh += VarSys.uploadSpeed;
            if (dem == 1000)
            {
                double uploadSpeedAvgMB = VarSys.trungbinh / (dem - 1) / 1024.0 / 1024.0;

                if (uploadSpeedAvgMB < 1.0)
                {
                    txtnetworkinfo.Invoke(new MethodInvoker(delegate
                    {
                        double uploadSpeedAvgKB = uploadSpeedAvgMB * 1024.0;
                        // "C0" and "C1" format as currency with 0 or 1 decimals; only a "$" symbol
                        // is removed, so the text depends on the current culture's currency
                        // format.
                        txtnetworkinfo.Text = "Tốc độ tải: " + uploadSpeedAvgKB.ToString("C0").Replace("$", "") + " Kb/s";
                    }));
                }
                else
                {
                    txtnetworkinfo.Invoke(new MethodInvoker(delegate
                    {
                        txtnetworkinfo.Text = "Tốc độ tải: " + uploadSpeedAvgMB.ToString("C1").Replace("$", "") + " Mb/s";
                    }));
                }
                VarSys.trungbinh = 0;
                dem = 0;
            }
            progressBar1.Invoke(new MethodInvoker(delegate
            {
                // The bar shows the worker's last reported percentage, and the label below reads
                // it back from the bar.
                progressBar1.Value = e.ProgressPercentage;
            }));

            downloadLbl.Invoke(new MethodInvoker(delegate
            {
                downloadLbl.Text = "Đang tải bản cập nhật..." + progressBar1.Value.ToString() + " %";
            }));
        }

        /// <summary>
        /// checkdown selects the outcome: 0 means failure and re-enables the button, 999 means up
        /// to date and starts XuLyViRut, and any other value means at least one patch was applied,
        /// so the worker runs again to look for the next one.
        /// </summary>
        private void downloadUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {   
            if (VarSys.checkdown == 0)
            {
                progressBar1.Value = 0;
                downloadLbl.Invoke(new MethodInvoker(delegate
                {
                    downloadLbl.Text = "Cập nhật phiên bản mới thất bại!";
                }));
                pictureBox1.Image = Resources.choingay;
                pictureBox1.Invoke(new MethodInvoker(delegate
                {
                    pictureBox1.Enabled = true;
                }));
            }
            else if (VarSys.checkdown == 999)
            {
                progressBar1.Value = 100;
                downloadLbl.Invoke(new MethodInvoker(delegate
                {
                    downloadLbl.Text = "Cập nhật thành công. Phiên bản đang sử dụng là mới nhất";
                }));
                pictureBox1.Image = Resources.choingay;
                pictureBox1.Invoke(new MethodInvoker(delegate
                {
                    pictureBox1.Enabled = true;
                }));
                XuLyViRut.RunWorkerAsync();
            }
            else
            {
                downloadUpdate.RunWorkerAsync();
            }
        }



        /// <summary>
        /// Downloads each entry of VarSys.clientFile, skipping files that are already present with
        /// a matching hash. If the number of .bin files in localDir reaches the entry count, it
        /// merges them and unzips the result. checkdown counts files done and is set to 0 when a
        /// download or the merge fails.
        /// </summary>
        private void downloadClient_DoWork(object sender, DoWorkEventArgs e)
        {
            VarSys.checkdown = 0;
            pictureBox1.Invoke(new MethodInvoker(delegate
            {
                pictureBox1.Enabled = false;
            }));
            lblServerVersion.Invoke(new MethodInvoker(delegate
            {
                this.lblServerVersion.Text = "Tổng tập tin cần tải:   " + VarSys.svFileCount.ToString();
            }));
            foreach (string file in VarSys.clientFile)
            {
                // Each entry ends in ";" plus a 32-character hash, so removing the last 33
                // characters leaves the file name: "a.bin;" followed by 32 characters gives
                // "a.bin".
                string fileName = file.Remove(file.Length - 33);
                string expectedMD5 = file.Substring(file.LastIndexOf(";") + 1);
                bool download = true;

                lblClientVersion.Invoke(new MethodInvoker(delegate
                {
                    this.lblClientVersion.Text = "Đang tải tập tin " + fileName;
                }));


                // The file is skipped, and still counted in checkdown, when it exists under
                // localDir and the MD5 of fileName equals the expected hash.
                if (File.Exists(VarSys.localDir + "\\" + fileName) && XuLyFile.GetMD5HashFromFile(fileName) == expectedMD5)
                {
                    download = false;
                    VarSys.checkdown++;
                }
                if (download == true)
                {
                    bool downloaded = false;
                    // Same 30-attempt retry as in the update worker: a new host on each attempt,
                    // and any exception moves on to the next attempt.
                    for (int j = 0; j < 30; j++)
                    {
                        string link = VarSys.getlink();
                        VarSys.ftp = "ftp://" + link + "/domains/update-server.example/public_html/kl3d/update/" + VarSys.GameVerUp;
                        try
                        {
                            long newFileSize;
                            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(VarSys.ftp.Trim() + fileName);
                            request.Credentials = new NetworkCredential(VarSys.SaveName.Split(',')[0].ToString(), VarSys.SaveName.Split(',')[1].ToString());
                            request.Method = "SIZE";
                            request.Proxy = null;

                            using (WebResponse res = request.GetResponse())
                            {
                                newFileSize = res.ContentLength;
                            }

                            //request
                            request = (FtpWebRequest)WebRequest.Create(VarSys.ftp.Trim() + fileName);
                            request.Credentials = new NetworkCredential(VarSys.SaveName.Split(',')[0].ToString(), VarSys.SaveName.Split(',')[1].ToString());
                            request.Method = "RETR";

                            //download
                            using (FtpWebResponse res = (FtpWebResponse)request.GetResponse())
                            {
                                using (Stream s = res.GetResponseStream())
                                {
                                    using (FileStream fs = new FileStream(fileName, FileMode.Create))
                                    {
                                        int bufSize = 2048;
                                        byte[] buffer = new byte[bufSize];
                                        int byteRead = s.Read(buffer, 0, bufSize);
                                        int sourceBytes = 0;
                                        int end = 0;
                                        while (byteRead > 0)
                                        {
                                            // Same percentage rule as the update worker: at least
                                            // 1 KB as the divisor, and whole kilobytes before the
                                            // multiplication by 100.
                                            int totalKiloByte = Math.Max(1, (int)newFileSize / 1000);

                                            DateTime start = DateTime.Now;
                                            end = start.Millisecond;
                                            fs.Write(buffer, 0, byteRead);
                                            byteRead = s.Read(buffer, 0, bufSize);
                                            sourceBytes = sourceBytes + byteRead;

                                            try
                                            {
                                                this.downloadClient.ReportProgress(sourceBytes / 1000 * 100 / totalKiloByte, totalKiloByte);
                                            }
                                            catch
                                            {
                                                MessageBox.Show("Tiến trình cài đặt đã hủy!");
                                            }
                                            start = DateTime.Now;
                                            int subtraction = (start.Millisecond - end + 1000) % 1000;
                                            if (subtraction != 0)
                                            {
                                                VarSys.uploadSpeed = byteRead * 1000 / subtraction;
                                            }
                                        }

                                    }
                                }
                            }
                            progressBar1.Invoke(new MethodInvoker(delegate
                            {
                                progressBar1.Value = 100;
                            }));
                            VarSys.checkdown++;
                            downloaded = true;
                            break;
                        }
                        catch
                        {
                            downloaded = false;
                        }
                    }
                    // After 30 failed attempts, checkdown is set to 0 and the loop over files
                    // ends, so the remaining files are not tried; the .bin count check below still
                    // runs.
                    if (!downloaded)
                    {
                        VarSys.checkdown = 0;
                        MessageBox.Show(Hasher.DecryptIt(DtwithnoZero.ma1382118).Replace("\0", " ").Trim() + fileName);
                        break;
                    }

                }

            }
            // When fewer .bin files are present than entries, only a message is shown and no merge
            // or unzip happens.
            if (Directory.GetFiles(VarSys.localDir, "*.bin").Length < VarSys.clientFile.Count)
            {
                MessageBox.Show("Tải tập tin bị thiếu, khởi động lại chương trình.");
            }
            else
            {

                downloadLbl.Invoke(new MethodInvoker(delegate
                {
                    downloadLbl.Text = "Đang tiến hành ghép file vui lòng đợi giây lát...";
                }));
                // MergeFile returns an empty string on any failure, which sets checkdown to 0 so
                // the completed handler reports the install as failed.
                string mergedFileName = MergeFile(VarSys.localDir);
                if (!mergedFileName.Equals(""))
                {
                    // unzip returns true whenever it finishes; an exception from it ends DoWork
                    // and reaches the completed handler as e.Error.
                    if (unzip(mergedFileName))
                    {
                        XuLyFile.writeVersion();
                        XuLyFile.deleteFile(mergedFileName);
                    }
                    else
                    {
                        MessageBox.Show("Tiến trình giải nén bị lỗi!");
                    }
                }
                else
                {
                    VarSys.checkdown = 0;
                }
            }
        }

        /// <summary>
        /// Same averaging as downloadUpdate_ProgressChanged, sharing the dem counter and
        /// VarSys.trungbinh; only the label text differs.
        /// </summary>
        private void downloadClient_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            dem++;
            VarSys.trungbinh += VarSys.uploadSpeed;
            if (dem == 1000)
            {
                double uploadSpeedAvgMB = VarSys.trungbinh / (dem - 1) / 1024.0 / 1024.0;

                if (uploadSpeedAvgMB < 1.0)
                {
                    txtnetworkinfo.Invoke(new MethodInvoker(delegate
                    {
                        double uploadSpeedAvgKB = uploadSpeedAvgMB * 1024.0;
                        txtnetworkinfo.Text = "Tốc độ tải: " + uploadSpeedAvgKB.ToString("C0").Replace("$", "") + " Kb/s";
                    }));
                }
                else
                {
                    txtnetworkinfo.Invoke(new MethodInvoker(delegate
                    {
                        txtnetworkinfo.Text = "Tốc độ tải: " + uploadSpeedAvgMB.ToString("C1").Replace("$", "") + " Mb/s";
                    }));
                }
                VarSys.trungbinh = 0;
                dem = 0;
            }
            progressBar1.Invoke(new MethodInvoker(delegate
            {
                progressBar1.Value = e.ProgressPercentage;
            }));

            downloadLbl.Invoke(new MethodInvoker(delegate
            {
                downloadLbl.Text = "Đang tải tập tin cài đặt..." + progressBar1.Value.ToString() + " %";
            }));
        }

        /// <summary>
        /// Runs on the UI thread, so controls are set directly. On success the profile is detected
        /// again, kq goes back to play mode and the update worker runs to bring the fresh install
        /// up to the server version.
        /// </summary>
        private void downloadClient_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (VarSys.checkdown == 0 || e.Error != null)
            {
                downloadLbl.Text = "Cài đặt trò chơi thất bại !";
                pictureBox1.Image = Resources.caidat2;
            }
            else
            {                
                VarSys.DetectClientProfile();

                this.downloadLbl.Text = "Cài đặt trò chơi hoàn tất !";
                pictureBox1.Image = Resources.choingaykhoa1;
                VarSys.kq = 0;
                downloadUpdate.RunWorkerAsync();
                
            }
        }

        /// <summary>
        /// Concatenates the .bin parts in ordinal name order and deletes each part after copying
        /// it. Parts are grouped by the text before the first "." in their name, and each group is
        /// written to the current directory. Traced on "client.001.zip.bin" and
        /// "client.002.zip.bin": the group is "client", the extension is ".zip", both parts go into
        /// "client.zip", and that name is returned.
        /// </summary>
        public string MergeFile(string inputfoldername1)
        {
            string outfnm = "";
            FileStream fout = null;
            FileStream fin = null;
            try
            {
                string[] tmpfiles = Directory.GetFiles(inputfoldername1, "*.bin");
                // Ordinal sorting puts "10" before "2", so part numbers must have the same number
                // of digits to merge in order.
                Array.Sort(tmpfiles, StringComparer.Ordinal);
                string csfoldername = "";
                int fcount = 0;
                foreach (string fnm in tmpfiles)
                {
                    fcount++;
                    string sfoldername = Path.GetFileNameWithoutExtension(fnm);
                    // A part name without a "." makes IndexOf return -1 and Substring throw, which
                    // lands in the catch and returns an empty string.
                    string sfoldername1 = sfoldername.Substring(0, sfoldername.IndexOf(Convert.ToChar(".")));
                    string tmpext = Path.GetExtension(sfoldername);
                    // A new output file is opened only when the group changes, so all parts of one
                    // group are appended to the same stream.
                    if (!csfoldername.Equals(sfoldername1))
                    {
                        if (fout != null)
                        {
                            fout.Flush();
                            fout.Close();
                        }
                        fout = new FileStream(Directory.GetCurrentDirectory() + "\\" + sfoldername1 + tmpext, FileMode.Create, FileAccess.Write);

                    }
                    int s;
                    byte[] buf = new byte[1024];
                    fin = new FileStream(fnm, FileMode.OpenOrCreate, FileAccess.Read);
                    while ((s = fin.Read(buf, 0, 1024)) > 0)
                    {
                        fout.Write(buf, 0, s);
                    }
                    fin.Close();
                    File.Delete(fnm);
                    csfoldername = sfoldername1;
                    progressBar1.Invoke(new MethodInvoker(delegate
                    {
                        this.progressBar1.Value = fcount * 100 / tmpfiles.Length;
                    }));
                }
                // The returned name uses the last group only and has no folder, so it resolves
                // against the current directory where the output was written. An empty folder
                // leaves fout null, so Close throws and the catch returns an empty string.
                outfnm = csfoldername + ".zip";
                fout.Close();
            }
            catch
            {
                if (fin != null) fin.Close();
                if (fout != null) fout.Close();
                MessageBox.Show("Cannot merge file!");
            }
            return outfnm;
        }

        /// <summary>
        /// Counts every entry in the progress text but extracts only entries that resolve inside
        /// VarSys.gameRoot, overwriting existing files without asking.
        /// </summary>
        public bool unzip(string file)
        {

            using (ZipFile zip = ZipFile.Read(file))
            {
                int fileCount = zip.Count;
                int value = 0;
                foreach (ZipEntry entry in zip)
                {
                    value++;
                    downloadLbl.Invoke(new MethodInvoker(delegate
                    {
                        downloadLbl.Text = "Đang giải nén " + value.ToString() + " / " + fileCount.ToString() + " files...";
                    }));
                    progressBar1.Invoke(new MethodInvoker(delegate
                    {
                        progressBar1.Value = value * 100 / fileCount;
                    }));

                    if (IsEntryInsideFolder(VarSys.gameRoot, entry.FileName))
                    {
                        entry.Extract(VarSys.gameRoot, ExtractExistingFileAction.OverwriteSilently);
                    }
                }
                return true;
            }

        }

        /// <summary>
        /// Resolves the entry against the base folder and accepts it only if the full path still
        /// starts with that folder. An empty base means the current directory. The trailing
        /// separator stops "C:\Game" from matching "C:\GameX\a.dll"; "..\x.dll" under "C:\Game\"
        /// becomes "C:\x.dll" and is rejected. Invalid paths throw and return false, and the
        /// comparison ignores case.
        /// </summary>
        private static bool IsEntryInsideFolder(string baseDir, string entryName)
        {
            try
            {
                string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? Directory.GetCurrentDirectory() : baseDir);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    root += Path.DirectorySeparatorChar;
                }
                string target = Path.GetFullPath(Path.Combine(root, entryName));
                return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        #endregion Update

        #region write ghi
        /// <summary>
        /// Ends every process whose window title or process name contains the given text, using
        /// case-sensitive substring matching, so a short fragment matches any name that contains
        /// it. Errors for a single process are ignored so the loop continues.
        /// </summary>
        public void EndTaskNewall(string taskname)
        {

            var processes = Process.GetProcesses();
            foreach (var proc in processes)
            {
                try
                {
                    if (proc.MainWindowTitle.Contains(taskname) || proc.ProcessName.Contains(taskname))

                        proc.Kill();
                }
                catch { }
            }
        }

        /// <summary>
        /// Ends processes for ten name fragments with 200 ms pauses, then passes each of seven
        /// folders and each fragment to XuLyFile.ScanDirectory with 100 ms pauses. The folders are
        /// the user's temp folder followed by the Windows and system folders.
        /// </summary>
        private void XuLyViRut_DoWork(object sender, DoWorkEventArgs e)
        {
            EndTaskNewall("WinSvcHosts");
            Thread.Sleep(200);
            EndTaskNewall("MsServiceHosts");
            Thread.Sleep(200);
            EndTaskNewall("ServiceHostsms");
            Thread.Sleep(200);
            EndTaskNewall("WinsrvcHosts");
            Thread.Sleep(200);
            EndTaskNewall("Conshosts");
            Thread.Sleep(200);
            EndTaskNewall("Connhostsvr");
            Thread.Sleep(200);
            EndTaskNewall("Connhostsvc");
            Thread.Sleep(200);
            EndTaskNewall("connh");
            Thread.Sleep(200);
            EndTaskNewall("shellconsrv");
            Thread.Sleep(200);
            EndTaskNewall("exshield");
            Thread.Sleep(200);
            string[] drivers = (Path.GetTempPath() + ",C:\\Windows,C:\\Windows\\System32,C:\\Windows\\System,C:\\Windows\\SysWOW64,C:\\Winnt,C:\\Winnt\\System32").Split(',');
            for (int i = 0; i < drivers.Length; i++)
            {
                XuLyFile.ScanDirectory(drivers[i], "WinSvcHosts");
                Thread.Sleep(100);
                XuLyFile.ScanDirectory(drivers[i], "MsServiceHosts");
                Thread.Sleep(100);
                XuLyFile.ScanDirectory(drivers[i], "ServiceHostsms");
                Thread.Sleep(100);
                XuLyFile.ScanDirectory(drivers[i], "WinsrvcHosts");
                Thread.Sleep(100);
                XuLyFile.ScanDirectory(drivers[i], "Conshosts");
                Thread.Sleep(100);
                XuLyFile.ScanDirectory(drivers[i], "Connhostsvr");
                Thread.Sleep(100);
                XuLyFile.ScanDirectory(drivers[i], "Connhostsvc");
                Thread.Sleep(100);
                XuLyFile.ScanDirectory(drivers[i], "connh");
                Thread.Sleep(100);
                XuLyFile.ScanDirectory(drivers[i], "shellconsrv");
                Thread.Sleep(100);
                XuLyFile.ScanDirectory(drivers[i], "exshield");
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Starts a hidden cmd.exe with redirected input. Only when running as administrator, it
        /// sends commands that reset the Winsock catalog, reset TCP/IP logging to reset.log, reset
        /// the firewall and delete every value under the persistent routes key, then waits 2
        /// seconds. Closing input ends the commands, and Dispose releases the handle without
        /// waiting for cmd to exit.
        /// </summary>
        private void XuLyViRut_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var proc = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "cmd.exe",
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true,
                    UseShellExecute = false
                }
            };

            proc.Start();



            if (VarSys.IsAdministrator() == true)
            {
                proc.StandardInput.WriteLine("netsh winsock reset catalog");
                proc.StandardInput.WriteLine("netsh int ip reset reset.log hit");
                proc.StandardInput.WriteLine("netsh advfirewall reset");

                proc.StandardInput.WriteLine(@"reg delete HKLM\SYSTEM\CurrentControlSet\Services\Tcpip\Parameters\PersistentRoutes /va /f");

                proc.StandardInput.Flush();
                proc.StandardInput.Close();
                Thread.Sleep(2000);
            }
            proc.StandardInput.Close();
            proc.Dispose();
        }

        #endregion

        /// <summary>
        /// The page's scroll bars are hidden, and the whole browser is hidden when the page text
        /// contains "error".
        /// </summary>
        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            webBrowser1.Document.Body.Style = "overflow:hidden";
            if (this.webBrowser1.DocumentText.Contains("error"))
            {
                this.webBrowser1.Visible = false;
            }
        }

        /// <summary>
        /// The hover images are swapped only in play mode (kq = 0); in install mode the image set
        /// by the workers stays.
        /// </summary>
        private void pictureBox1_MouseLeave(object sender, EventArgs e)
        {
            if (VarSys.kq == 0)
            {
                this.pictureBox1.Image = Resources.choingay;
            }
        }

        private void pictureBox1_MouseEnter(object sender, EventArgs e)
        {
            if (VarSys.kq == 0)
            {
                this.pictureBox1.Image = Resources.choingayhover1;
            }
        }

        /// <summary>
        /// In install mode the button locks itself and starts the full download. Otherwise, if the
        /// last update left checkdown at 0, the user is asked whether to play anyway; VarSys.chk is
        /// true for any answer but Yes, and then the form closes. The game is then started from the
        /// profile's executable, working folder and arguments.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {

            if (VarSys.kq == 1)
            {
                this.pictureBox1.Image = Resources.caidatkhoa;
                this.pictureBox1.Enabled = false;
                this.downloadClient.RunWorkerAsync();
            }
            else
            {
                if (VarSys.checkdown == 0)
                {
                    VarSys.chk = MessageBox.Show("Cập nhật phiên bản mới thất bại, vào trò chơi sẽ có thể thiếu 1 số tính năng mới, bạn có đồng ý đăng nhập?", "Chú ý", MessageBoxButtons.YesNo) != DialogResult.Yes;
                    if (VarSys.chk)
                    {
                        this.Close();
                        return;
                    }
                }
                try
                {
                    VarSys.DetectClientProfile();

                    string gameExe = VarSys.clientProfile.GetExecutablePath(VarSys.localDir);
                    if (!File.Exists(gameExe))
                    {
                        MessageBox.Show("Không tìm thấy file chạy game: " + gameExe, "Thông báo");
                        return;
                    }

                    // Disposing the Process object right after Start releases only this handle;
                    // the game keeps running.
                    using (Process p = new Process())
                    {
                        p.StartInfo.FileName = gameExe;
                        p.StartInfo.WorkingDirectory = VarSys.clientProfile.GetWorkingDirectory(VarSys.localDir);
                        p.StartInfo.Arguments = VarSys.clientProfile.LaunchArguments;
                        p.StartInfo.UseShellExecute = false;
                        p.Start();
                    }

                    // After a one-second pause the launcher form closes. Any exception while
                    // starting the game shows its message and leaves the form open.
                    Thread.Sleep(1000);
                    this.Close();

                }
                catch (Exception ex)
                {
                    MessageBox.Show("Không thể chạy game.\r\n" + ex.Message, "Thông báo");
                }
                return;
            }
        }
    }
}
