/*
 * Drives the plug-in's back-office API over HTTP through TestSite.Client and checks the JSON
 * models it answers. Initialize returns either a default model for a new id or a stored setup.
 * UpdateModel takes an edited model back and rebuilds it for the choices made.
 * GetFilterConfiguration and AddFilterRow serve the filter editor. Field looks a property up
 * across the model's tabs the way the back office shows it. The tests that check validation
 * messages expect the licence error, and showProOptions stays false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using MemberExport.DAL.DBProviders;
using MemberExport.Library.Helpers;
using MemberExport.Library.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MemberExport.Tests
{
    public class EditorTests
    {
        /// <summary>
        /// A relative path, so the HttpClient that TestSite.Client returns must carry the base
        /// address.
        /// </summary>
        private const string Api = "MemberExport/MemberExportApi/";
        private const string LicenceError = "No valid licence was found for Member Export";
        /// <summary>
        /// The nine aliases that head the exportProperties list, in this order, whichever member
        /// type is chosen; that type's own properties follow them.
        /// </summary>
        private static readonly string[] BuiltIn = { "id", "key", "loginName", "umbracoMemberComments", "umbracoMemberFailedPasswordAttempts", "umbracoMemberApproved", "umbracoMemberLockedOut", "umbracoMemberLastLockoutDate", "umbracoMemberLastLogin" };

        /// <summary>
        /// A status other than success fails the test with the answer's body as its message, so a
        /// server error shows its text in the test output.
        /// </summary>
        private static JToken Send(Func<HttpClient, HttpResponseMessage> request)
        {
            var answer = request(TestSite.Client());
            var text = answer.Content.ReadAsStringAsync().Result;
            Assert.True(answer.IsSuccessStatusCode, text);
            return JToken.Parse(text);
        }

        private static JObject Get(string query) => (JObject)Send(c => c.GetAsync(Api + query).Result);

        private static JToken Post(string action, JToken body) =>
            Send(c => c.PostAsync(Api + action, new StringContent(body.ToString(), Encoding.UTF8, "application/json")).Result);

        /// <summary>
        /// A fresh random id matches no stored setup, so Initialize answers the defaults.
        /// </summary>
        private static JObject Initialize() => Get("Initialize?id=" + Guid.NewGuid());

        // The editor field with this alias, as the back office shows and posts it; null when hidden.
        private static JToken Field(JToken model, string alias) =>
            model["tabs"].SelectMany(t => t["properties"]).FirstOrDefault(p => (string)p["alias"] == alias)?["value"];

        /// <summary>
        /// The names of list or dropdown items, in the order they are answered.
        /// </summary>
        private static string[] Names(JToken items) => items.Select(i => (string)i["name"]).ToArray();

        [Fact]
        public void Initialize_answers_the_defaults_with_localized_tabs_and_the_licence_error()
        {
            TestSite.Boot();
            // An excluded alias (config file) on the type chosen first.
            TestSite.Database.Execute("INSERT INTO cmsPropertyType (dataTypeId, contentTypeId, Alias, Name) SELECT d.nodeId, c.nodeId, 'umbracoMemberPasswordRetrievalQuestion', 'Question' FROM cmsContentType c, cmsDataType d WHERE c.alias = 'partner' AND d.propertyEditorAlias = 'Umbraco.Textbox'");
            var model = Initialize();

            Assert.NotEqual(Guid.Empty, Guid.Parse((string)model["id"]));
            var groups = Field(model, "memberGroups")["listItems"];
            // Groups come in name order, and every one is ticked by default.
            Assert.Equal(new[] { "Basic", "Premium" }, Names(groups));
            Assert.All(groups, g => Assert.True((bool)g["selected"]));
            var types = Field(model, "memberType");
            // Item names are the type aliases and their values the display names. The first alias,
            // partner, is the one selected.
            Assert.Equal(new[] { "partner", "subscriber" }, Names(types["dropDownItems"]));
            Assert.Equal(new[] { "Partner", "Subscriber" }, types["dropDownItems"].Select(i => (string)i["value"]));
            Assert.Equal("partner", (string)types["selectedItem"]);
            Assert.Equal(new[] { "Csv", "Excel" }, Names(Field(model, "exportAs")["dropDownItems"]));
            Assert.Equal("Csv", (string)Field(model, "exportAs")["selectedItem"]);
            Assert.Equal(new[] { "MemberExport.csv", "text/csv", "icon-document" }, new[] { "fileName", "contentType", "icon" }.Select(k => model.Value<string>(k)));
            Assert.Equal(new[] { ";", "," }, Names(Field(model, "fieldSeperator")["dropDownItems"]));
            // The items' values, rather than their names, are read here. The default selection is
            // the empty string.
            Assert.Equal(new[] { "None", "'", "\"" }, Field(model, "textIndicator")["dropDownItems"].Select(i => (string)i["value"]));
            Assert.Equal("", (string)Field(model, "textIndicator")["selectedItem"]);
            var properties = Field(model, "exportProperties")["listItems"];
            Assert.Equal(BuiltIn.Concat(new[] { "company" }), Names(properties));
            // Values carry the display labels: index 0 is the first built-in, 8 the last built-in
            // and 9 partner's own property.
            Assert.Equal(new[] { "Id", "Last login", "Company" }, new[] { 0, 8, 9 }.Select(i => (string)properties[i]["value"]));
            Assert.All(properties, p => Assert.True((bool)p["selected"]));
            // The filter starts with a single row whose field, operator and value are all null.
            Assert.Equal(new JArray(new JObject { ["fieldAlias"] = null, ["operator"] = null, ["value"] = null }), Field(model, "exportFilter")["items"], JToken.EqualityComparer);
            Assert.False(model.Value<bool>("showProOptions"));
            Assert.Equal(new[] { LicenceError }, model["validationMessages"].Values<string>());

            // Each tab is flattened to "label: alias label view" and keeps only the last segment
            // of each view path. That is why saveAs shows the bare view name textbox.
            var tabs = model["tabs"].Select(t => (string)t["label"] + ": " + string.Join(", ", t["properties"].Select(p =>
                $"{p["alias"]} {p["label"]} {((string)p["view"]).Split('/').Last()}")));
            // The labels are localized text, checked here in English.
            Assert.Equal(new[]
            {
                "Export: memberGroups Member groups checkboxlist.html, memberType Member type dropdownselector.html, " +
                "exportProperties Fields to export checkboxlist.html, exportFilter Where queryfilter.html, orderBy Order by orderby.html, " +
                "exportAs Export as dropdownselector.html, fieldSeperator Field separator dropdownselector.html, " +
                "textIndicator Text indicator dropdownselector.html",
                "Save: saveAs Save as textbox, createCopy Save as a copy booleancheckbox.html"
            }, tabs);
        }

        [Fact]
        public void UpdateModel_rebuilds_the_properties_of_the_chosen_type_and_follows_the_chosen_format()
        {
            TestSite.Boot();
            var model = Initialize();
            // resetProperties asks UpdateModel to rebuild the property list for the newly selected
            // type; the answer clears the flag again.
            model["resetProperties"] = true;
            Field(model, "memberType")["selectedItem"] = "subscriber";
            Field(model, "exportAs")["selectedItem"] = "Excel";
            Field(model, "fieldSeperator")["selectedItem"] = ",";

            var answer = Post("UpdateModel", model);

            Assert.Equal(model["id"], answer["id"]);
            Assert.False(answer.Value<bool>("resetProperties"));
            // After the rebuild, subscriber's own properties city, level and age follow the
            // built-ins in place of partner's company.
            Assert.Equal(BuiltIn.Concat(new[] { "city", "level", "age" }), Names(Field(answer, "exportProperties")["listItems"]));
            Assert.Equal(new[] { "MemberExport.xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "icon-document" },
                new[] { "fileName", "contentType", "icon" }.Select(k => answer.Value<string>(k)));
            // With Excel chosen, the separator and text indicator leave the tabs.
            Assert.Null(Field(answer, "fieldSeperator"));
            Assert.Null(Field(answer, "textIndicator"));
            // The hidden separator still comes back as the top-level FieldSeperator property and
            // keeps the posted comma.
            Assert.Equal(",", (string)answer["FieldSeperator"]["selectedItem"]);
            // Contains is used rather than an exact match, so the answer may carry other messages
            // besides the licence error.
            Assert.Contains(LicenceError, answer["validationMessages"].Values<string>());
        }

        [Fact]
        public void Csv_fields_show_again_for_csv_with_the_value_they_kept_while_hidden()
        {
            TestSite.Boot();
            var model = Initialize();
            Field(model, "exportAs")["selectedItem"] = "Excel";
            Field(model, "fieldSeperator")["selectedItem"] = ",";
            // The model makes a round trip: first to Excel, which hides the CSV fields, then back
            // to Csv in the next post.
            var excel = Post("UpdateModel", model);
            Field(excel, "exportAs")["selectedItem"] = "Csv";

            var csv = Post("UpdateModel", excel);

            // The separator chosen before the switch to Excel survives both round trips.
            Assert.Equal(",", (string)Field(csv, "fieldSeperator")["selectedItem"]);
            Assert.NotNull(Field(csv, "textIndicator"));
            Assert.Equal("MemberExport.csv", csv.Value<string>("fileName"));
        }

        [Fact]
        public void UpdateModel_keeps_the_properties_and_their_ticks_unless_asked_to_rebuild()
        {
            TestSite.Boot();
            var model = Initialize();
            Field(model, "memberType")["selectedItem"] = "subscriber";
            // Unticks the last property, company, and changes the type without setting
            // resetProperties.
            Field(model, "exportProperties")["listItems"].Last["selected"] = false;

            var answer = Post("UpdateModel", model);

            var properties = Field(answer, "exportProperties")["listItems"];
            // The list still belongs to partner, and the untick survives even though subscriber is
            // now selected.
            Assert.Equal(BuiltIn.Concat(new[] { "company" }), Names(properties));
            Assert.False((bool)properties.Last["selected"]);
            // The type choice is read from the top-level MemberType property of the answer.
            Assert.Equal("subscriber", (string)answer["MemberType"]["selectedItem"]);
        }

        [Fact]
        public void Initialize_with_the_id_of_a_stored_setup_answers_that_setup()
        {
            TestSite.Boot();
            var id = Guid.NewGuid();
            // The stored setup starts from a default Initialize answer, deserialized into the
            // plug-in's own ExportModel.
            var setup = JsonConvert.DeserializeObject<ExportModel>(Initialize().ToString());
            setup.Id = id;
            setup.SaveAs = "Stored";
            setup.MemberType.SelectedItem = "subscriber";
            setup.ExportAs.SelectedItem = "Excel";
            setup.FileName = "MemberExport.xlsx";
            // Stores the setup under the id together with its icon and name, in the state that
            // Initialize reads when given that id.
            StateHelper.PersistState(id, setup, setup.Icon, setup.SaveAs);

            var model = Get("Initialize?id=" + id);

            Assert.Equal(id, Guid.Parse((string)model["id"]));
            Assert.Equal("Stored", (string)Field(model, "saveAs"));
            Assert.Equal("subscriber", (string)Field(model, "memberType")["selectedItem"]);
            Assert.Equal("Excel", (string)Field(model, "exportAs")["selectedItem"]);
            Assert.Equal("MemberExport.xlsx", model.Value<string>("fileName"));
            // The stored setup is Excel, so its separator field stays hidden on load.
            Assert.Null(Field(model, "fieldSeperator"));
        }

        [Fact]
        public void GetFilterConfiguration_types_the_fields_and_offers_the_operators_of_the_criteria_builders()
        {
            TestSite.Boot();
            var configuration = Get("GetFilterConfiguration?memberType=subscriber");

            // Zip pairs each of the twelve aliases with the expected field type at the same
            // position.
            Assert.Equal(BuiltIn.Concat(new[] { "city", "level", "age" }).Zip(
                    new[] { "int", "string", "string", "string", "int", "string", "boolean", "datetime", "datetime", "string", "string", "int" }, (a, t) => a + " " + t),
                configuration["fields"].Select(f => $"{f["fieldAlias"]} {f["exportFieldType"]}"));
            var operators = configuration["operators"];
            // Operators are grouped by field type in the order answered, and each group lists its
            // aliases.
            Assert.Equal(new[]
            {
                "string: is isNot contains doesNotContain", "int: equals is doesNotEqual greaterThan lessThan", "datetime: before after", "boolean: is"
            }, operators.GroupBy(o => (string)o["fieldType"]).Select(g => g.Key + ": " + string.Join(" ", g.Select(o => (string)o["alias"]))));
            // The fourth operator, doesNotContain, gets a localized name with spaces.
            Assert.Equal("does not contain", (string)operators[3]["name"]);
            // A key the text service cannot find comes back as "[key]", so no bracket shows that
            // every name was found.
            Assert.All(operators, o => Assert.DoesNotContain("[", (string)o["name"]));
            // Each alias makes a condition in the DAL's builder for its field type (booleans are stored as numbers).
            var values = new Dictionary<string, object> { ["string"] = "x", ["int"] = 1, ["datetime"] = DateTime.Today, ["boolean"] = 1 };
            foreach (var o in operators)
            {
                var type = (string)o["fieldType"];
                // Finds the builder class by name in the DAL assembly that holds DbParameter:
                // String for string, Int for int and boolean, and Date for datetime.
                var builder = typeof(DbParameter).Assembly.GetType("MemberExport.DAL.TypeExtensions." + new Dictionary<string, string> { ["string"] = "String", ["int"] = "Int", ["datetime"] = "Date", ["boolean"] = "Int" }[type] + "CriteriaExtensions");
                // A builder returns an empty string for an operator it does not know, so a
                // non-empty fragment means the offered alias really works.
                Assert.NotEmpty((string)builder.GetMethod("CreateCriteria").Invoke(null, new[] { "field", (string)o["alias"], values[type], new List<DbParameter>() }));
            }
        }

        [Fact]
        public void AddFilterRow_answers_the_rows_with_an_empty_one_added()
        {
            TestSite.Boot();
            // The rows use relaxed JSON, with single quotes and unquoted names, which JArray.Parse
            // accepts.
            var rows = JArray.Parse("[{fieldAlias:'city',operator:'is',value:'Paris'},{fieldAlias:'age',operator:'lessThan',value:'30'}]");

            var answer = Post("AddFilterRow", rows);

            // The two posted rows come back unchanged in their place, with the new row last.
            Assert.Equal(3, answer.Count());
            Assert.Equal(rows[0], answer[0], JToken.EqualityComparer);
            Assert.Equal(rows[1], answer[1], JToken.EqualityComparer);
            // The added row has no field chosen.
            Assert.Null((string)answer[2]["fieldAlias"]);

            // With no rows posted the action fails, and its own error is answered, not the filter's.
            var failed = TestSite.Client().PostAsync(Api + "AddFilterRow", new StringContent("null", Encoding.UTF8, "application/json")).Result;
            // The response is read directly, without Send, because its status is an error. Its
            // body is the Web API error object, whose ExceptionType and StackTrace are checked.
            var error = JObject.Parse(failed.Content.ReadAsStringAsync().Result);
            Assert.Equal("System.NullReferenceException", (string)error["ExceptionType"]);
            Assert.DoesNotContain("MemberExportController.OnActionExecuted", (string)error["StackTrace"]);
        }
    }
}
