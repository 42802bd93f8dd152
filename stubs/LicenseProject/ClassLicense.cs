// Stand-in for the maker's licensing component (not served by any registry). The program only
// constructs it; this stand-in checks nothing and unlocks nothing.
namespace LicenseProject
{
    public class ClassLicense
    {
    }
}
