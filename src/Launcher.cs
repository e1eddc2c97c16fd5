/*
 * Holds the launcher's entry point, its shared static state and helpers for decrypting stored
 * strings, hashing, deleting and extracting files. Main starts the window loop, and the first use
 * of VarSys runs its field initializers in order, which decrypt the login server string, and then
 * its static constructor, which replaces the install paths with the detected client location.
 * Other code reads and writes the VarSys fields directly, so values such as infoServer must be
 * filled in before getlink is called. Hasher.DecryptIt layers a Rijndael decrypt over a key taken
 * from Decryptok, and XuLyFile gathers standalone file and process helpers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Launcher
{
    class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Visual styles have to be switched on before any control is created, so this comes
            // before the form is built.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Main());
        }
    }

    class VarSys
    {
        /// <summary>
        /// Static initializers run in text order before the static constructor. DecryptIt uses zero
        /// padding, so trailing NUL characters can remain; they are turned into spaces and trimmed
        /// away.
        /// </summary>
        public static string loginserver = Hasher.DecryptIt("4Hy8RT9muUbYjTR/WyzxsyifTRA9wy4VG5X+p5o3GAIUiV+P4uWyifHJoNL8cTf0".Trim()).Trim().Replace('\0', ' ').Trim();
        public static string newsUrl = Hasher.DecryptIt("".Trim()).Trim().Replace('\0', ' ').Trim();
        public static string serverinfo = Hasher.DecryptIt("".Trim()).Trim().Replace('\0', ' ').Trim();

        /// <summary>
        /// Trailing separators are stripped, so a base directory of X:\Launcher\ becomes
        /// X:\Launcher.
        /// </summary>
        public static string launcherDir     = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        public static string gameRoot        = AppDomain.CurrentDomain.BaseDirectory;
        public static string localDir        = launcherDir;
        public static ClientProfile clientProfile = ClientProfile.Legacy;
        public static List<string> pathFile   = new List<string>();

        /// <summary>
        /// Stays null until other code assigns it; getlink reads it without a null check.
        /// </summary>
        public static string[] infoClient;
        public static string[] infoServer;
        public static string serverVer       = "";
        public static string OldGame         = "";
        public static string Old2Game        = "";
        public static bool chk               = false;
        public static string launcherVer     = "";
        public static string launClientVer   = "";
        public static string GameVerUp       = "";
        public static string SaveName        = "";
        public static string ogm             = "";

        public static List<string> clientFile = new List<string>();
        public static int clientFullVer        = 0;
        public static int clientVer            = 999;
        public static List<string> fileMD5     = new List<string>();
        public static string ftp               = "";
        public static int svFileCount          = 0;
        public static int sysInfo              = 0;
        public static double trungbinh         = 0.0;
        public static double uploadSpeed       = 0.0;
        public static int Code                 = 0;
        public static int kq                   = 0;
        public static int checkdown            = 0;
        public static int checkinfo            = 0;

        /// <summary>
        /// Runs after every field initializer above, so the detected values overwrite the defaults
        /// of localDir, gameRoot and clientProfile.
        /// </summary>
        static VarSys()
        {
            DetectClientProfile();
        }

        /// <summary>
        /// TryDetectInstallation fills the directory and profile through out parameters, and
        /// gameRoot is rebuilt with one trailing separator from the detected directory.
        /// </summary>
        public static void DetectClientProfile()
        {
            string dir; ClientProfile prof;
            ClientProfile.TryDetectInstallation(launcherDir, out dir, out prof);
            localDir      = dir;
            clientProfile = prof;
            gameRoot      = localDir + Path.DirectorySeparatorChar;
        }


        /// <summary>
        /// Scans every server line and, for each one containing "FTP", decrypts the text after the
        /// first "=". For "FTP=abc", "abc" is decrypted. The last matching line wins and also sets
        /// VarSys.ftp; with no match the result is "0".
        /// </summary>
        public static string getlink()
        {
            string link = "0";
            for (int i = 0; i < VarSys.infoServer.Length; i++)
            {
                if (VarSys.infoServer[i].IndexOf("FTP") != -1)
                {
                    string ftpCoded = VarSys.infoServer[i].Substring(VarSys.infoServer[i].IndexOf("=") + 1);
                    VarSys.ftp = Hasher.DecryptIt(ftpCoded).Trim().Replace('\0', ' ').Trim();
                    link = VarSys.ftp.Trim();
                }
            }
            return link;
        }

        /// <summary>
        /// Checks the current process token for the built-in Administrators role; a non-elevated
        /// token under UAC reports false.
        /// </summary>
        public static bool IsAdministrator()
        {
            var identity = System.Security.Principal.WindowsIdentity.GetCurrent();
            var principal = new System.Security.Principal.WindowsPrincipal(identity);
            return principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
        }
    }

    public class Hasher
    {
        /// <summary>
        /// Private so the class is used only through its static members.
        /// </summary>
        private Hasher() { }

        /// <summary>
        /// UTF-16 little-endian encoding gives two bytes per character.
        /// </summary>
        private static byte[] ConvertStringToByteArray(string data)
        {
            var encoding = new System.Text.UnicodeEncoding();
            return encoding.GetBytes(data);
        }

        private static FileStream GetFileStream(string pathName)
        {
            // Opens for reading while still letting other processes read and write the file.
            return new FileStream(pathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }

        /// <summary>
        /// Base64-decodes the input and decrypts it with TripleDES in ECB mode with PKCS7 padding.
        /// With hashing on, the key is the 16-byte MD5 of the key string; otherwise it is the raw
        /// UTF-8 bytes of that string.
        /// </summary>
        public static string Decryptok(string cipherString, bool useHashing)
        {
            byte[] keyArray;
            byte[] toEncryptArray = Convert.FromBase64String(cipherString);
            System.Configuration.AppSettingsReader settingsReader = new System.Configuration.AppSettingsReader();
            string key = "settingsReader.GetValue";
            if (useHashing)
            {
                var hashmd5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(key));
                hashmd5.Clear();
            }
            else
                keyArray = System.Text.Encoding.UTF8.GetBytes(key);

            var tdes = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            tdes.Mode = System.Security.Cryptography.CipherMode.ECB;
            tdes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

            var cTransform = tdes.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            tdes.Clear();
            return System.Text.Encoding.UTF8.GetString(resultArray);
        }

        /// <summary>
        /// Both key and vector come from Decryptok. If that throws, the method returns an empty
        /// string and does not decode s at all. The output is read as text and keeps any
        /// zero-padding bytes, which is why callers replace '\0'.
        /// </summary>
        public static string DecryptIt(string s)
        {
            var rijndael = new System.Security.Cryptography.RijndaelManaged { Mode = System.Security.Cryptography.CipherMode.ECB, Padding = System.Security.Cryptography.PaddingMode.Zeros };
            var utf8 = System.Text.Encoding.UTF8;
            byte[] key, vector;
            try
            {
                key = utf8.GetBytes(Decryptok("", true));
                vector = utf8.GetBytes(Decryptok("", true));
            }
            catch
            {
                return "";
            }

            using (var memory = new System.IO.MemoryStream(Convert.FromBase64String(s)))
            {
                using (var decryptor = rijndael.CreateDecryptor(key, vector))
                {
                    using (var crypto = new System.Security.Cryptography.CryptoStream(memory, decryptor, System.Security.Cryptography.CryptoStreamMode.Read))
                    {
                        using (var reader = new System.IO.StreamReader(crypto))
                        {
                            string kq = reader.ReadToEnd();
                            rijndael.Clear();
                            return kq;
                        }
                    }
                }
            }
        }
    }

    class XuLyFile
    {
        /// <summary>
        /// Reads the whole file into memory and returns the 16-byte digest as 32 lowercase hex
        /// characters.
        /// </summary>
        public static string GetMD5HashFromFile(string filename)
        {
            using (var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider())
            {
                var check = md5.ComputeHash(File.ReadAllBytes(filename));
                var sb = new System.Text.StringBuilder();
                foreach (var b in check)
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        /// <summary>
        /// Matching ignores case and removes ".exe", so "Game.EXE" matches a process named "game".
        /// Only the first match is killed, and true is returned as soon as it is.
        /// </summary>
        public static bool KillProcByName(string strProcname)
        {
            var name = strProcname.ToLower().Trim().Replace(".exe", string.Empty);
            foreach (var proc in Process.GetProcesses())
            {
                if (proc.ProcessName.ToLower() == name)
                {
                    proc.Kill();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only IOException is turned into false; other exceptions propagate to the caller.
        /// </summary>
        public static bool deleteFile(string f)
        {
            try { File.Delete(f); return true; }
            catch (IOException) { return false; }
        }

        /// <summary>
        /// Reads "(version)" relative to the current directory and rewrites every line containing
        /// "ClientVer". With clientFullVer 1203 such a line becomes "ClientVer=1203". A read
        /// failure and a write failure each show their own message box.
        /// </summary>
        public static void writeVersion()
        {
            try
            {
                var lines = File.ReadAllLines("(version)");
                for (int i = 0; i < lines.Length; i++)
                    if (lines[i].IndexOf("ClientVer") != -1)
                        lines[i] = "ClientVer=" + VarSys.clientFullVer;
                try { File.WriteAllLines("(version)", lines); }
                catch { MessageBox.Show("Không thể ghi thông tin cài đặt!"); }
            }
            catch { MessageBox.Show("Không thể đọc thông tin cài đặt!"); }
        }

        /// <summary>
        /// Looks only at the top-level files of the directory. The pattern is matched against the
        /// full path, so text that also appears in the directory part matches every file. Any
        /// exception stops the loop silently, and files already deleted stay deleted.
        /// </summary>
        public static void ScanDirectory(string directory, string searchPattern)
        {
            try
            {
                var Files = Directory.GetFiles(directory);
                foreach (var File in Files)
                    if (File.Contains(searchPattern))
                        System.IO.File.Delete(File);
            }
            catch { }
        }

        /// <summary>
        /// The resource name is built as namespace + "." + resourceName. FileMode.Create overwrites
        /// any existing file, and the copy goes one byte at a time.
        /// </summary>
        public static void FileInstall(string defaltNamespace, string resourceName, string destinationPath)
        {
            using (System.IO.Stream input = System.Reflection.Assembly.GetExecutingAssembly()
                .GetManifestResourceStream(defaltNamespace + "." + resourceName))
            using (var output = new System.IO.FileStream(destinationPath, System.IO.FileMode.Create))
            {
                for (var i = 0; i < input.Length; i++)
                    output.WriteByte((byte)input.ReadByte());
                output.Close();
            }
        }
    }
}
