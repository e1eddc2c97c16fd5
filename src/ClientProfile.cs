/*
 * Describes two game client layouts, each as fixed relative paths, a launch argument string and
 * process names, and resolves them against a client root folder. The constructor is private, so
 * the static Legacy and KiemLongPC instances are the only profiles, and their properties are set
 * once. Detect and TryDetectInstallation check the disk to choose between them, and KiemLongPC
 * wins when both executables exist. TryDetectInstallation also tries the parent folder when the
 * launcher runs from Bin or BinRelease.
 */
using System;
using System.IO;

namespace Launcher
{
    internal class ClientProfile
    {
        public static readonly ClientProfile Legacy = new ClientProfile(
            "Legacy",
            @"Bin\Game.exe",
            "Data",
            "Patch",
            "loginserver.txt",
            "-fk",
            new[] { "Game", "KLPC" });

        public static readonly ClientProfile KiemLongPC = new ClientProfile(
            "KiemLongPC",
            @"BinRelease\KL3DClient.exe",
            "_Data_",
            "_Patch_",
            "LoginServer.txt",
            "-fl",
            new[] { "KL3DClient" });

        private ClientProfile(
            string name,
            string executableRelativePath,
            string dataDirectoryRelativePath,
            string patchDirectoryRelativePath,
            string loginServerFileName,
            string launchArguments,
            string[] processNames)
        {
            Name = name;
            ExecutableRelativePath = executableRelativePath;
            DataDirectoryRelativePath = dataDirectoryRelativePath;
            PatchDirectoryRelativePath = patchDirectoryRelativePath;
            LoginServerFileName = loginServerFileName;
            LaunchArguments = launchArguments;
            ProcessNames = processNames;
        }

        public string Name { get; private set; }
        public string ExecutableRelativePath { get; private set; }
        public string DataDirectoryRelativePath { get; private set; }
        public string PatchDirectoryRelativePath { get; private set; }
        public string LoginServerFileName { get; private set; }
        public string LaunchArguments { get; private set; }
        public string[] ProcessNames { get; private set; }

        /// <summary>
        /// Tries the configured path, then the same path without its extension, such as
        /// BinRelease\KL3DClient. If neither exists it still returns the first path, on which
        /// File.Exists is false.
        /// </summary>
        public string GetExecutablePath(string clientRoot)
        {
            string path = Path.Combine(clientRoot, ExecutableRelativePath);
            if (File.Exists(path))
                return path;

            string extensionlessPath = Path.Combine(clientRoot, Path.ChangeExtension(ExecutableRelativePath, null));
            if (File.Exists(extensionlessPath))
                return extensionlessPath;

            return path;
        }

        /// <summary>
        /// Follows whichever executable path GetExecutablePath picked, for example root\BinRelease.
        /// </summary>
        public string GetWorkingDirectory(string clientRoot)
        {
            return Path.GetDirectoryName(GetExecutablePath(clientRoot));
        }

        public string GetDataDirectory(string clientRoot)
        {
            return Path.Combine(clientRoot, DataDirectoryRelativePath);
        }

        public string GetPatchDirectory(string clientRoot)
        {
            return Path.Combine(clientRoot, PatchDirectoryRelativePath);
        }

        /// <summary>
        /// The login file sits inside the patch folder, for example root\_Patch_\LoginServer.txt.
        /// </summary>
        public string GetLoginServerPath(string clientRoot)
        {
            return Path.Combine(GetPatchDirectory(clientRoot), LoginServerFileName);
        }

        /// <summary>
        /// Checks in order: the KiemLongPC executable, then the Legacy executable, then any of the
        /// BinRelease, _Data_ or _Patch_ folders, which select KiemLongPC. Otherwise it falls back
        /// to Legacy, so it never returns null.
        /// </summary>
        public static ClientProfile Detect(string clientRoot)
        {
            bool hasPcExecutable = File.Exists(KiemLongPC.GetExecutablePath(clientRoot));
            bool hasLegacyExecutable = File.Exists(Legacy.GetExecutablePath(clientRoot));

            if (hasPcExecutable)
                return KiemLongPC;
            if (hasLegacyExecutable)
                return Legacy;

            if (Directory.Exists(Path.Combine(clientRoot, "BinRelease")) ||
                Directory.Exists(Path.Combine(clientRoot, "_Data_")) ||
                Directory.Exists(Path.Combine(clientRoot, "_Patch_")))
            {
                return KiemLongPC;
            }

            return Legacy;
        }

        /// <summary>
        /// Checks the launcher folder first, then its parent, but only when the folder is named Bin
        /// or BinRelease, ignoring case. When neither matches it returns false, clientRoot is the
        /// launcher folder and profile comes from Detect, so both out values are always set.
        /// </summary>
        public static bool TryDetectInstallation(string launcherDirectory, out string clientRoot, out ClientProfile profile)
        {
            string normalizedLauncherDirectory = Path.GetFullPath(launcherDirectory);
            if (HasClientLayout(normalizedLauncherDirectory, out profile))
            {
                clientRoot = normalizedLauncherDirectory;
                return true;
            }

            DirectoryInfo directory = new DirectoryInfo(normalizedLauncherDirectory);
            if (directory.Parent != null &&
                (string.Equals(directory.Name, "Bin", StringComparison.OrdinalIgnoreCase) ||
                 string.Equals(directory.Name, "BinRelease", StringComparison.OrdinalIgnoreCase)))
            {
                if (HasClientLayout(directory.Parent.FullName, out profile))
                {
                    clientRoot = directory.Parent.FullName;
                    return true;
                }
            }

            clientRoot = normalizedLauncherDirectory;
            profile = Detect(clientRoot);
            return false;
        }

        /// <summary>
        /// Unlike Detect, returns false when nothing matches, and a BinRelease folder on its own
        /// does not count. The checks run in order: PC executable, Legacy executable, _Data_ or
        /// _Patch_, then Data or Patch. On false, profile is still set to Legacy.
        /// </summary>
        private static bool HasClientLayout(string clientRoot, out ClientProfile profile)
        {
            if (File.Exists(KiemLongPC.GetExecutablePath(clientRoot)))
            {
                profile = KiemLongPC;
                return true;
            }

            if (File.Exists(Legacy.GetExecutablePath(clientRoot)))
            {
                profile = Legacy;
                return true;
            }

            if (Directory.Exists(Path.Combine(clientRoot, "_Data_")) ||
                Directory.Exists(Path.Combine(clientRoot, "_Patch_")))
            {
                profile = KiemLongPC;
                return true;
            }

            if (Directory.Exists(Path.Combine(clientRoot, "Data")) ||
                Directory.Exists(Path.Combine(clientRoot, "Patch")))
            {
                profile = Legacy;
                return true;
            }

            profile = Legacy;
            return false;
        }
    }
}
