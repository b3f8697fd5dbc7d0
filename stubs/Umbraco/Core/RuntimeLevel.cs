// Stand-in for the host CMS (Umbraco): the levels a run can reach; a booted site runs at Run.
namespace Umbraco.Core
{
    public enum RuntimeLevel
    {
        Boot,
        Install,
        Upgrade,
        Run
    }
}
