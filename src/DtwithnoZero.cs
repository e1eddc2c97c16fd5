namespace Launcher
{
    // Hidden strings that Main.cs hands to Hasher.DecryptIt; blank, like the other hidden strings.
    internal static class DtwithnoZero
    {
        public const string ma1382118 = "";
        public const string ma1382119 = "";
    }
}
