/*
 * Checks the package's install migration across repeated boots on one site root. The first boot
 * creates MemberExportState and records plan state V3. Later boots that find V3 leave stored rows
 * alone, and even leave a dropped table dropped.
 */
using System;
using Umbraco.Web;
using Xunit;

namespace MemberExport.Tests
{
    public class InstallTests
    {
        /// <summary>
        /// Reads the plan state recorded for MemberExport in umbracoKeyValue.
        /// </summary>
        private const string StateOfPlan = "SELECT value FROM umbracoKeyValue WHERE [key] = 'Upgrader.State.MemberExport'";

        private static bool TableExists() =>
            TestSite.Database.ExecuteScalar<int>("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = 'MemberExportState'") == 1;

        [Fact]
        public void First_boot_creates_the_state_table_and_records_V3_and_a_later_boot_runs_nothing_again()
        {
            // Member types are not needed to check the install.
            var root = TestSite.Boot(withMembers: false);
            Assert.True(TableExists());
            Assert.Equal("V3", TestSite.Database.ExecuteScalar<string>(StateOfPlan));

            TestSite.Database.Execute("INSERT INTO MemberExportState (UniqueIdentifier, Name, ExportState, Icon) VALUES (@0, 'Kept', 'state', 'icon')", Guid.NewGuid());
            // Rebooting the same root reuses its database, so the inserted row must survive.
            UmbracoApplication.Boot(root);
            Assert.Equal("Kept", TestSite.Database.ExecuteScalar<string>("SELECT Name FROM MemberExportState"));
            Assert.Equal("V3", TestSite.Database.ExecuteScalar<string>(StateOfPlan));

            // With the plan at V3 the migration is not run: a table gone since stays gone.
            TestSite.Database.Execute("DROP TABLE MemberExportState");
            UmbracoApplication.Boot(root);
            Assert.False(TableExists());
        }
    }
}
