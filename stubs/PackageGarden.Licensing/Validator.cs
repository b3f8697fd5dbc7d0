// Stand-in for the licensing library (PackageGarden.Licensing): the licence validator. It checks
// no licence and refuses every one: never valid, always in the restricted (trial) mode.
namespace PackageGarden.Licensing
{
    public class Validator
    {
        // Takes the four hidden strings and the number that the plug-in passes, and uses none of them.
        public Validator(string text1, string text2, string text3, string text4, int number) { }

        public bool IsValid() => false;

        public bool IsTrial() => true;

        public string GetInvalidLicenseMessage() =>
            "No valid licence: this stand-in of the licensing library refuses every licence.";
    }
}
