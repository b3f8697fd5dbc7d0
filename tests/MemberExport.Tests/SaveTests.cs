/*
 * Covers saved export setups. The Save endpoint checks the name and, under the trial licence,
 * stores nothing. StateHelper and State, used directly on the site's database, store, name, list,
 * read and delete rows in MemberExportState. Save posts a model fetched from Initialize, so the
 * JSON has the shape the editor sends.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Text;
using MemberExport.Library.DAL;
using MemberExport.Library.Helpers;
using MemberExport.Library.Model;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MemberExport.Tests
{
    public class SaveTests
    {
        // The editor's model as the client holds it (from Initialize), posted to Save under a name.
        private static JObject Save(string saveAs)
        {
            var client = TestSite.Client();
            var model = JObject.Parse(client.GetAsync("MemberExport/MemberExportApi/Initialize?id=" + Guid.NewGuid()).Result.Content.ReadAsStringAsync().Result);
            // The form's field carries the name, as the editor posts it.
            model.SelectToken("tabs[*].properties[?(@.alias == 'saveAs')]")["value"] = saveAs;
            var answer = client.PostAsync("MemberExport/MemberExportApi/Save", new StringContent(model.ToString(), Encoding.UTF8, "application/json")).Result;
            var text = answer.Content.ReadAsStringAsync().Result;
            // The body is the failure message, so server errors show their detail.
            Assert.True(answer.IsSuccessStatusCode, text);
            return JObject.Parse(text);
        }

        private static int Rows() => TestSite.Database.ExecuteScalar<int>("SELECT COUNT(*) FROM MemberExportState");

        [Fact]
        public void Save_asks_for_a_name_and_under_the_trial_licence_stores_nothing()
        {
            TestSite.Boot();
            var unnamed = Save("");
            Assert.Contains("Please enter a name to save this export", unnamed["validationMessages"].Values<string>());

            var named = Save("Export");
            Assert.DoesNotContain("Please enter a name to save this export", named["validationMessages"].Values<string>());
            // The answer's path places the saved item under the ExportRouter tree.
            Assert.Equal(new[] { "MemberExport", "ExportRouter" }, named["path"].Values<string>());
            Assert.Null(named["notificationStatus"].Value<string>("header"));
            // A valid name still writes no row under the trial licence.
            Assert.Equal(0, Rows());
        }

        // Behind the licence check: the store on the site's database, as Save calls it.
        [Fact]
        public void Stored_setups_get_unique_names_are_listed_read_back_and_updated_in_place()
        {
            TestSite.Boot();
            Guid a = Guid.NewGuid(), b = Guid.NewGuid(), c = Guid.NewGuid();
            StateHelper.PersistState(a, new ExportModel { FileName = "first.csv" }, "icon-a", "Export");
            StateHelper.PersistState(b, new ExportModel(), "icon-b", "Export");
            StateHelper.PersistState(c, new ExportModel(), "icon-c", "Export");
            // Re-saving under a, with a different icon and model, updates that row in place and
            // keeps the name "Export".
            StateHelper.PersistState(a, new ExportModel { FileName = "again.xlsx" }, "icon-x", "Export");

            var menu = State.GetSavedItemsForMenu();
            // Duplicate names get a numeric suffix in save order: Export, Export1, Export2.
            Assert.Equal(new[] { (a, "Export", "icon-x"), (b, "Export1", "icon-b"), (c, "Export2", "icon-c") },
                menu.Select(m => (m.ID, m.MenuName, m.Icon)));
            Assert.Equal(3, Rows());
            Assert.Equal("again.xlsx", StateHelper.GetState(a).FileName);
            // The row holds the icon in Icon and the state's binary form in ExportState.
            var stored = TestSite.Database.ExecuteScalar<string>("SELECT ExportState FROM MemberExportState WHERE Icon = 'icon-x'");
            // Deserializing the stored text gives a string that contains the saved file name.
            Assert.Contains("again.xlsx", (string)StateHelper.DeserializeBase64(stored));
        }

        [Fact]
        public void An_unknown_setup_reads_as_null_and_deleting_removes_that_setup_only()
        {
            TestSite.Boot();
            Guid a = Guid.NewGuid(), b = Guid.NewGuid();
            StateHelper.PersistState(a, new ExportModel(), "icon-a", "Export");
            StateHelper.PersistState(b, new ExportModel(), "icon-b", "Other");

            // A Guid with no row reads as null rather than throwing.
            Assert.Null(StateHelper.GetState(Guid.NewGuid()));
            State.DeleteItem(a);
            Assert.Null(StateHelper.GetState(a));
            Assert.Equal(new[] { b }, State.GetSavedItemsForMenu().Select(m => m.ID));
        }

        // Stored state is read as a string only: any other type aborts the read.
        [Fact]
        public void A_stored_state_of_another_type_is_refused()
        {
            TestSite.Boot();
            var id = Guid.NewGuid();
            // A Uri is serialized into the column that GetState reads.
            TestSite.Database.Execute("INSERT INTO MemberExportState (UniqueIdentifier, Name, Icon, ExportState) VALUES (@0, 'Export', 'icon', @1)", id, StateHelper.SerializeBase64(new Uri("http://localhost/")));
            Assert.Throws<SerializationException>(() => StateHelper.GetState(id));
        }
    }
}
