// Stand-in for the host CMS (Umbraco): the older API's mark of a migration's version, order and
// product. The newer API's migration plans (Core/Migrations) do not read it.
using System;

namespace Umbraco.Core.Persistence.Migrations
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MigrationAttribute : Attribute
    {
        public MigrationAttribute(string targetVersion, int sortOrder, string productName)
        {
            TargetVersion = targetVersion;
            SortOrder = sortOrder;
            ProductName = productName;
        }

        public string TargetVersion { get; }

        public int SortOrder { get; }

        public string ProductName { get; }
    }
}
