// Stand-in for the obfuscator's string guard (PackageGarden.Licensing.CallerGuard). The plug-in's
// own strings are hidden behind it; this stand-in holds none and returns null for every number.
namespace PackageGarden.Licensing
{
    public static class CallerGuard
    {
        public static string GetString(int id) => null;
    }
}
