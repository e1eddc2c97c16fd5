/*
 * Reads version and file-list values from the server and from a local file into shared VarSys
 * fields, and starts the launcher updater when the server reports a newer launcher version.
 * checkInfoServer refreshes the login server file in the patch folder, then downloads the server
 * info text and matches each line against keys produced by Hasher.DecryptIt. checkInfoClient reads
 * local values the same way. checkLauncherUpdate compares launcherVer with launClientVer, so it
 * relies on both earlier methods having filled them. Most failures surface as message boxes rather
 * than exceptions.
 */
using System;
using System.IO;
using System.Net;
using System.Diagnostics;
using System.Windows.Forms;

namespace Launcher
{
    class FnCheckInfo
    {
        /// <summary>
        /// A failed login file fetch only shows a notice and parsing continues. A failure in the
        /// info download or in a parse such as int.Parse goes to the outer catch, which keeps any
        /// fields already set from earlier lines.
        /// </summary>
        public static void checkInfoServer()
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    try
                    {
                        // The profile is detected first because the patch folder and login file
                        // paths depend on it.
                        VarSys.DetectClientProfile();
                        string patchDir = VarSys.clientProfile.GetPatchDirectory(VarSys.localDir);
                        string loginPath = VarSys.clientProfile.GetLoginServerPath(VarSys.localDir);
                        // The download lands in a temporary file and is then copied over the login
                        // file. The finally block removes the temporary file whether or not the
                        // download or copy succeeded, so a failed download leaves the existing
                        // login file untouched.
                        string loginTempPath = Path.Combine(VarSys.localDir, "loginserver.download");

                        Directory.CreateDirectory(patchDir);
                        try
                        {
                            client.DownloadFile(VarSys.loginserver, loginTempPath);
                            File.Copy(loginTempPath, loginPath, true);
                        }
                        finally
                        {
                            if (File.Exists(loginTempPath))
                                File.Delete(loginTempPath);
                        }
                    }
                    catch
                    {
                        MessageBox.Show("Không tìm thấy thông tin máy chủ ip!", "Thông báo");
                    }

                    // Lines are split on '\n' only, so CRLF text leaves a trailing '\r' on each
                    // line, and only the file-list branch trims it.
                    VarSys.infoServer = client.DownloadString(VarSys.serverinfo).Split('\n');
                    // Every line is tested against every key, so one line may set several fields.
                    // Scalar fields keep the last match, while clientFile and pathFile collect
                    // every match.
                    for (var i = 0; i < VarSys.infoServer.Length; i++)
                    {
                        //Lay version
                        if (VarSys.infoServer[i].IndexOf(Hasher.DecryptIt("cMS237/mviwtBoldRx3Zxw==").Replace('\0', ' ').Trim()) != -1)
                        {
                            VarSys.serverVer = VarSys.infoServer[i].Substring(VarSys.infoServer[i].LastIndexOf("=") + 1);
                        }

                        //Luu thong tin
                        if (VarSys.infoServer[i].IndexOf(Hasher.DecryptIt("").Replace('\0', ' ').Trim()) != -1)
                        {
                            // The text after the first '=' is decrypted, then NUL characters
                            // become spaces and the result is trimmed.
                            VarSys.SaveName = Hasher.DecryptIt(VarSys.infoServer[i].Substring(VarSys.infoServer[i].IndexOf("=") + 1)).Replace('\0', ' ').Trim();

                        }

                        if (VarSys.infoServer[i].IndexOf(Hasher.DecryptIt("ZOdjXWRPA16MERMHqCE5YA==").Replace('\0', ' ').Trim()) != -1)
                        {
                            VarSys.GameVerUp = Hasher.DecryptIt(VarSys.infoServer[i].Substring(VarSys.infoServer[i].IndexOf("=") + 1)).Replace('\0', ' ').Trim();

                        }
                        if (VarSys.infoServer[i].IndexOf(Hasher.DecryptIt("").Replace('\0', ' ').Trim()) != -1)
                        {
                            VarSys.OldGame = Hasher.DecryptIt(VarSys.infoServer[i].Substring(VarSys.infoServer[i].IndexOf("=") + 1)).Replace('\0', ' ').Trim();

                        }
                        if (VarSys.infoServer[i].IndexOf(Hasher.DecryptIt("").Replace('\0', ' ').Trim()) != -1)
                        {
                            // Here the replace and trim run on the raw value before decrypting,
                            // not on the decrypted result.
                            VarSys.Old2Game = Hasher.DecryptIt(VarSys.infoServer[i].Substring(VarSys.infoServer[i].IndexOf("=") + 1).Replace('\0', ' ').Trim());

                        }
                        //Lay version launcher
                        if (VarSys.infoServer[i].IndexOf(Hasher.DecryptIt("").Replace('\0', ' ').Trim()) != -1)
                        {
                            VarSys.launcherVer = VarSys.infoServer[i].Substring(VarSys.infoServer[i].LastIndexOf("=") + 1);
                        }

                        //Lay versionclient
                        if (VarSys.infoServer[i].IndexOf(Hasher.DecryptIt("").Replace('\0', ' ').Trim()) != -1)
                        {
                            // int.Parse accepts trailing whitespace such as '\r', so "12\r" gives
                            // 12. A non-numeric value throws and stops the scan in the outer
                            // catch.
                            VarSys.clientFullVer = int.Parse(VarSys.infoServer[i].Substring(VarSys.infoServer[i].LastIndexOf("=") + 1));
                        }

                        //Luu file server
                        string filename;
                        // Each match appends the text after the last '=' and increments
                        // svFileCount. Neither the list nor the count is reset here, so a second
                        // call adds to them.
                        if (VarSys.infoServer[i].IndexOf(Hasher.DecryptIt("cGj6Hi6n3PLSLAUpg+CGew==").Replace('\0', ' ').Trim()) != -1)
                        {
                            filename = VarSys.infoServer[i].Substring(VarSys.infoServer[i].LastIndexOf("=") + 1);
                            filename = filename.TrimEnd('\r');
                            VarSys.clientFile.Add(filename);
                            VarSys.svFileCount++;
                        }

                        if (VarSys.infoServer[i].IndexOf("Patch") != -1)
                        {
                            // Takes the text after the last "Patch", which is five characters
                            // long, so "x=Patch\a.pak" gives "\a.pak". The match is
                            // case-sensitive.
                            filename = VarSys.infoServer[i].Substring(VarSys.infoServer[i].LastIndexOf("Patch") + 5);
                            VarSys.pathFile.Add(filename);
                        }
                    }

                    // These checks run once, after the whole list has been scanned.
                    if (VarSys.serverVer == "")
                    {
                        MessageBox.Show("Không tìm thấy thông tin phiên bản máy chủ!", "Thông báo");
                    }

                    if (VarSys.launcherVer == "")
                    {
                        MessageBox.Show("Không tìm thấy thông tin phiên bản chạy!", "Thông báo");
                    }
                }
            }
            catch
            {
                MessageBox.Show("Không thể kết nối máy chủ!", "Thông báo");
            }
        }

        /// <summary>
        /// The local file path is also produced by Hasher.DecryptIt. A missing file or a failed
        /// int.Parse leads to a single notice.
        /// </summary>
        public static void checkInfoClient()
        {
            try
            {
                VarSys.infoClient = File.ReadAllLines(Hasher.DecryptIt("").Replace('\0', ' ').Trim());
                for (var i = 0; i < VarSys.infoClient.Length; i++)
                {
                    //Lay version
                    if (VarSys.infoClient[i].IndexOf(Hasher.DecryptIt("").Replace('\0', ' ').Trim()) != -1)
                    {
                        VarSys.clientVer = int.Parse(VarSys.infoClient[i].Substring(VarSys.infoClient[i].LastIndexOf("=") + 1));
                    }

                    //Lay version launcher
                    if (VarSys.infoClient[i].IndexOf(Hasher.DecryptIt("").Replace('\0', ' ').Trim()) != -1)
                    {
                        VarSys.launClientVer = VarSys.infoClient[i].Substring(VarSys.infoClient[i].LastIndexOf("=") + 1);
                    }

                    if (VarSys.infoClient[i].IndexOf(Hasher.DecryptIt("").Replace('\0', ' ').Trim()) != -1)
                    {
                        VarSys.sysInfo = int.Parse(VarSys.infoClient[i].Substring(VarSys.infoClient[i].LastIndexOf("=") + 1));
                    }

                    if (VarSys.infoClient[i].IndexOf(Hasher.DecryptIt("").Replace('\0', ' ').Trim()) != -1)
                    {
                        VarSys.Code = int.Parse(VarSys.infoClient[i].Substring(VarSys.infoClient[i].LastIndexOf("=") + 1));
                    }

                }

                // A clientVer still at 999 is reported as missing version information.
                if (VarSys.clientVer == 999)
                    MessageBox.Show("Không tìm thấy thông tin phiên bản trò chơi!", "Thông báo");

                if (VarSys.launClientVer == "")
                    MessageBox.Show("Không tìm thấy thông tin phiên bản chạy trò chơi!", "Thông báo");
            }
            catch
            {
                MessageBox.Show("Không thể đọc phiên bản trò chơi!");
            }
        }

        /// <summary>
        /// Compares the two versions as integers, so server "5" against local "4" starts the
        /// update, while equal or lower values do nothing. These int.Parse calls are outside any
        /// try, so a non-numeric version throws to the caller.
        /// </summary>
        public static void checkLauncherUpdate()
        {
            if (VarSys.launClientVer != "" && VarSys.launcherVer != "")
            {
                if (int.Parse(VarSys.launcherVer) > int.Parse(VarSys.launClientVer))
                {
                    try
                    {
                        string updaterPath = Path.Combine(VarSys.launcherDir, "ul.exe");
                        // The updater is written into the launcher folder before it is started
                        // from there.
                        XuLyFile.FileInstall("Launcher", "ul.exe", updaterPath);
                        Process.Start(new ProcessStartInfo
                        {
                            FileName = updaterPath,
                            WorkingDirectory = VarSys.launcherDir,
                            UseShellExecute = true
                        });
                        // Exit runs only after Process.Start returns. If extraction or start
                        // fails, the launcher stays open and shows a notice instead.
                        Application.Exit();
                    }
                    catch
                    {
                        MessageBox.Show("Không thể cập nhật bản chạy trò chơi!");
                    }

                }
            }

        }
    }
}
