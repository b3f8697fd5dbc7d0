/*
 * Exercises the member export on a freshly booted site: the Export and DoExport web API calls,
 * ExportHelper.ExportMembers up to the member query that SQLite receives, the choice of provider
 * by file extension, and the CSV and Excel providers writing into the current HttpResponse. Tests
 * run one at a time, since the assembly disables parallelization. Each test calls TestSite.Boot
 * first, which gives a fresh database, an emptied MemoryCache and a new HttpContext, so cached
 * models and response output never carry over between tests. Model builds the shared setup.
 * LoggedQuery, Provider, Columns and Gold reach the same pieces the export uses, so expectations
 * match what it produces.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Web;
using ClosedXML.Excel;
using MemberExport.Library.ExportProviders;
using MemberExport.Library.ExportProviders.CSV;
using MemberExport.Library.ExportProviders.Excel;
using MemberExport.Library.Helpers;
using MemberExport.Library.Members;
using MemberExport.Library.Model;
using MemberExport.UI.Model;
using MemberExport.UI.Model.Fields;
using Mono.Data.Sqlite;
using Newtonsoft.Json;
using Xunit;

namespace MemberExport.Tests
{
    public class ExportTests
    {
        [Fact]
        public void Export_parks_the_model_under_a_key_and_DoExport_exports_nothing_under_the_refusing_licence()
        {
            TestSite.Boot();
            var client = TestSite.Client();
            var json = JsonConvert.SerializeObject(Model("MemberExport.csv"));
            // The model goes up as JSON, and the answer body is a JSON string holding the key.
            var answer = client.PostAsync("MemberExport/MemberExportApi/Export", new StringContent(json, Encoding.UTF8, "application/json")).Result;
            var key = JsonConvert.DeserializeObject<string>(answer.Content.ReadAsStringAsync().Result);
            // The posted model is cached under "ExportRouter/edit/" plus the key, so it can be
            // read back directly.
            var parked = Caching.GetFromCache<ExportModel>("ExportRouter/edit/" + key);
            Assert.Equal("subscriber", parked.MemberType.SelectedItem);
            Assert.Equal("MemberExport.csv", parked.FileName);

            // The id is the key's JSON form, quotes included, URL-encoded.
            var export = client.GetAsync("MemberExport/MemberExportApi/DoExport?id=" + WebUtility.UrlEncode(JsonConvert.SerializeObject(key))).Result;
            Assert.Equal(HttpStatusCode.NoContent, export.StatusCode);
            // Assert.Same proves DoExport neither removed nor replaced the cached object.
            Assert.Same(parked, Caching.GetFromCache<ExportModel>("ExportRouter/edit/" + key));
        }

        [Fact]
        public void ExportMembers_runs_to_the_member_query_and_ends_with_its_syntax_error()
        {
            TestSite.Boot();
            // Selected fields, the sort field "age" added, an empty filter row, one group, CSV.
            var error = Assert.ThrowsAny<Exception>(() => ExportHelper.ExportMembers(Model("MemberExport.csv")));
            Assert.IsType<SqliteException>(error);
            // "SELECT TOP 200 ...": the trial's limit is where SQLite stops reading the given query.
            Assert.Contains("near \"200\": syntax error", error.Message);
            // The stack trace ties the failure to the provider's GetData call, not to the query
            // building before it.
            Assert.Contains("SQLCEProvider.GetData", error.StackTrace);
        }

        [Fact]
        public void The_member_query_keeps_members_of_existing_chosen_groups_wherever_they_stand_in_a_members_list()
        {
            TestSite.Boot();
            // The group id is read back rather than assumed, because the fresh database assigns
            // it.
            var premium = TestSite.Database.ExecuteScalar<int>("SELECT id FROM umbracoNode WHERE text = 'Premium'");
            var model = Model("MemberExport.csv");
            // Without a sort field the query orders by m1.id ASC, as the last assertion expects.
            model.OrderBy.SelectedItem = null;
            var query = LoggedQuery(model);
            Assert.Contains($" AND m1.Id IN (SELECT DISTINCT(memberId) FROM umbracoMember2MemberGroup WHERE memberGroup IN ({premium}))", query);
            // Both sides are wrapped in commas, so a member's list matches wherever the id stands.
            // For example, id 5 in "3,5,8" is found as ",5," inside ",3,5,8,", while a list
            // holding 15 does not match.
            Assert.Contains($"(LOCATE(\",\" + {premium} + \",\", ',' + l.memberGroups + ',') > 0)", query);
            Assert.Contains("ORDER BY m1.id ASC", query);

            // A chosen group that no longer exists filters nothing.
            model.MemberGroups.ListItems[0].Name = "Gold";
            // No group is named Gold, so the only selected group resolves to nothing and the
            // subquery disappears.
            Assert.DoesNotContain("umbracoMember2MemberGroup", LoggedQuery(model));
        }

        [Fact]
        public void ExportMembers_with_a_filter_on_a_field_stops_at_the_hidden_string_of_AsString()
        {
            TestSite.Boot();
            var model = Model("MemberExport.csv");
            model.ExportFilter.Items.Add(new ExportFilterItem { FieldAlias = "city", Operator = "contains", Value = "Oslo" });
            // Throws, unlike ThrowsAny, requires exactly ArgumentNullException.
            var error = Assert.Throws<ArgumentNullException>(() => ExportHelper.ExportMembers(model));
            Assert.Contains("ObjectExtensions.AsString", error.StackTrace);
            Assert.Contains("MemberData.GetMemberCriteriaSQL", error.StackTrace);
        }

        [Fact]
        public void The_provider_is_chosen_by_the_extension_of_the_file_name()
        {
            TestSite.Boot();
            // The extension is matched with its leading dot, against each provider's
            // HandlesFileExtensions.
            Assert.IsType<CSVProvider>(Provider(".csv"));
            Assert.IsType<ExcelProvider>(Provider(".xlsx"));
            // No provider for ".pdf": no query is run and nothing is written.
            var response = TestSite.NewRequest();
            ExportHelper.ExportMembers(Model("MemberExport.pdf"));
            Assert.Equal(string.Empty, response.Output.ToString());
            Assert.Null(response.Headers["Content-Disposition"]);
        }

        [Fact]
        public void The_csv_provider_writes_a_header_and_a_line_per_row_with_the_chosen_separator_and_indicator()
        {
            TestSite.Boot();
            var response = TestSite.NewRequest();
            // "level" holds the dropdown's stored key as a long, as the member query returns it.
            // Age is a plain long.
            var table = new DataTable();
            table.Columns.Add("city");
            table.Columns.Add("level", typeof(long));
            table.Columns.Add("age", typeof(long));
            table.Rows.Add("Ann \"the\" town", Gold(), 42L);
            table.Rows.Add(DBNull.Value, 99L, 7L);
            var model = new ExportModel
            {
                FieldSeperator = new DropDownSelectorModel { SelectedItem = "," },
                TextIndicator = new DropDownSelectorModel { SelectedItem = "\"" }
            };

            Provider(".csv").Export(model, Columns("city", "level", "age"), table.CreateDataReader());

            var nl = Environment.NewLine;
            // Traced: the header takes the fields' names. Inner quotes are doubled and the text is
            // wrapped in the indicator. Key Gold is written as the quoted text "Gold", while 42
            // stays unquoted. In the second row, the null city is empty and 99, which matches no
            // prevalue, is written as the bare number. Every line, the last included, ends with
            // Environment.NewLine.
            Assert.Equal("City,Level,Age" + nl + "\"Ann \"\"the\"\" town\",\"Gold\",42" + nl + ",99,7" + nl, response.Output.ToString());
            AssertAttachment(response, "text/csv", "MemberExport.csv");
        }

        [Fact]
        public void The_excel_provider_writes_the_member_sheet_as_an_xlsx_workbook()
        {
            TestSite.Boot();
            var response = TestSite.NewRequest();
            // The MemoryStream set as the response filter collects the written bytes so the
            // workbook can be reopened below.
            var file = new MemoryStream();
            response.Filter = file;
            var table = new DataTable();
            table.Columns.Add("loginName");
            table.Columns.Add("umbracoMemberLastLogin", typeof(DateTime));
            table.Columns.Add("level", typeof(long));
            table.Columns.Add("age", typeof(long));
            table.Rows.Add("007", new DateTime(2020, 3, 4, 5, 6, 0), Gold(), 42L);
            var culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE the expected date format is the culture's short date and time,
            // dd.MM.yyyy HH:mm.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Provider(".xlsx").Export(new ExportModel(), Columns("loginName", "umbracoMemberLastLogin", "level", "age"), table.CreateDataReader());
            }
            finally
            {
                // Restored in finally so that a failing export leaves no later test on de-DE.
                Thread.CurrentThread.CurrentCulture = culture;
            }

            var sheet = new XLWorkbook(new MemoryStream(file.ToArray())).Worksheet("Member export");
            // The headers are the fields' display names, including the built-in login and
            // last-login fields.
            Assert.Equal(new[] { "Login", "Last login", "Level", "Age" }, sheet.Row(1).Cells(1, 4).Select(c => c.GetString()));
            Assert.Equal(XLDataType.Number, sheet.Cell(2, 1).DataType);
            Assert.Equal(7, sheet.Cell(2, 1).GetDouble());
            // "007" is stored as the number 7 with format "000", which pads it back to three
            // digits when displayed.
            Assert.Equal("000", sheet.Cell(2, 1).Style.NumberFormat.Format);
            Assert.Equal(new DateTime(2020, 3, 4, 5, 6, 0), sheet.Cell(2, 2).GetDateTime());
            Assert.Equal("dd.MM.yyyy HH:mm", sheet.Cell(2, 2).Style.NumberFormat.Format);
            // The dropdown key is written as its prevalue text.
            Assert.Equal("Gold", sheet.Cell(2, 3).GetString());
            Assert.Equal(42, sheet.Cell(2, 4).GetDouble());
            // One table row gives exactly one data row under the header.
            Assert.True(sheet.Row(3).IsEmpty());
            AssertAttachment(response, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "MemberExport.xlsx");
        }

        /// <summary>
        /// Selects subscriber members in group Premium (Basic unselected), with fields email, city
        /// and level (age unselected). The setup has one empty filter row and sorts by age, which
        /// is not among the selected fields.
        /// </summary>
        private static ExportModel Model(string fileName)
        {
            var model = new ExportModel
            {
                FileName = fileName,
                MemberType = new DropDownSelectorModel { SelectedItem = "subscriber" },
                MemberGroups = new CheckBoxItemsModel { ListItems = { new ListItem { Name = "Premium", Selected = true }, new ListItem { Name = "Basic" } } },
                ExportProperties = new CheckBoxItemsModel { ListItems = { new ListItem { Name = "email", Selected = true }, new ListItem { Name = "city", Selected = true }, new ListItem { Name = "level", Selected = true }, new ListItem { Name = "age" } } }
            };
            // Tests that add a filter row append after this empty one.
            model.ExportFilter.Items.Add(new ExportFilterItem());
            model.OrderBy.SelectedItem = new ExportField { FieldAlias = "age" };
            return model;
        }

        // The member query, as the export logs it (the tests' setting MemberExport:ShowQuery) before
        // the database refuses it.
        private static string LoggedQuery(ExportModel model)
        {
            // The export writes its query to Console.Error, so that stream is swapped for a
            // StringWriter for the duration of the call.
            var log = new StringWriter();
            var standardError = Console.Error;
            Console.SetError(log);
            try
            {
                // The database still refuses the query, so only the logged text is of use.
                Assert.ThrowsAny<SqliteException>(() => ExportHelper.ExportMembers(model));
            }
            finally
            {
                // Restored in finally, because the assertion above throws if the export does not
                // fail as expected.
                Console.SetError(standardError);
            }
            // Anything else written to standard error is included too, which is why callers check
            // with Contains.
            return log.ToString();
        }

        // The provider as the export picks it.
        private static ExportProviderBase Provider(string extension) =>
            ExportProviderFactory.GetExportProviders().FirstOrDefault(p => p.HandlesFileExtensions.Contains(extension));

        // The member type's fields, as the export hands them to the provider.
        private static System.Collections.Generic.List<MemberExport.Library.Types.MemberField> Columns(params string[] aliases) =>
            new MemberTypeInfo("subscriber").Fields.FindAll(f => aliases.Contains(f.Alias));

        // The key under which the dropdown "level" stores Gold, read as the member query reads it.
        private static long Gold() =>
            TestSite.Database.ExecuteScalar<long>("SELECT id FROM umbracoDataTypePreValues WHERE value = 'Gold'");

        /// <summary>
        /// A provider's output counts as a download only with the right content type, the
        /// attachment header naming the file, and SuppressContent set.
        /// </summary>
        private static void AssertAttachment(HttpResponse response, string contentType, string fileName)
        {
            Assert.Equal(contentType, response.ContentType);
            Assert.Equal("attachment; filename=" + fileName, response.Headers["Content-Disposition"]);
            Assert.True(response.SuppressContent);
        }
    }
}
