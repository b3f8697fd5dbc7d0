/*
 * Serves the backoffice member-export editor: it builds a fresh export model, refreshes it on each
 * post, saves it as named state and runs the export. Initialize fills every dropdown and checkbox
 * list, then overlays any state stored under the requested id. UpdateModel and Save take the model
 * back from the client each round trip. Exporting takes two calls: Export puts the posted model in
 * the cache under a new key, and DoExport later reads that key, removes the entry and writes the
 * file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using MemberExport.Core.Helpers;
using MemberExport.Library;
using MemberExport.Library.DAL;
using MemberExport.Library.ExportProviders;
using MemberExport.Library.Extensions;
using MemberExport.Library.Helpers;
using MemberExport.Library.Members;
using MemberExport.Library.Model;
using MemberExport.UI.Attributes;
using MemberExport.UI.Model.Fields;
using MemberExport.UI.TypeExtensions;
using Newtonsoft.Json;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;
using Umbraco.Web.Editors;
using MemberExport.Core;
using MemberExport.Core.Extensions;
using MemberExport.UI.Model;

namespace MemberExport.Controller
{
    [PluginController("MemberExport")]
    [MemberExportController]
    public class MemberExportApiController : Umbraco.Web.WebApi.UmbracoAuthorizedApiController
    {
        [HttpGet]
        public ExportModel Initialize(Guid id)
        {
            var model = new ExportModel();

            // A new id is assigned first; the state for the requested id is copied in afterwards
            // by Copy.
            model.Id = Guid.NewGuid();
            model.PageName = TranslationHelper.Localize("MemberExport_ExportMembersTitle");
            model.Path = new[] { "MemberExport", "ExportRouter" };
            // Pro options are shown for any license that is not a trial.
            model.ShowProOptions = !ProductLicense.Instance.IsTrial();
            model.MemberGroups = MemberGroups();
            model.MemberType = MemberTypes();
            model.ExportAs = ExportTypes();
            model.FieldSeperator = FieldSeperator();
            model.TextIndicator = TextIndicators();

            // Guarantees at least one filter row before properties and provider details are filled
            // in.
            UpdateIncomingModel(model);

            model.AssignProperties();
            UpdateGroups(model);
            var state = StateHelper.GetState(id);
            model.Copy(state);
            return model;
        }

        [HttpPost]
        public ExportModel UpdateModel(ExportModel model)
        {
            // Properties are reassigned only when the client asks for it. The flag is then cleared
            // so later posts keep the user's choices.
            if (model.ResetProperties)
                model.AssignProperties();
            model.ResetProperties = false;
            UpdateGroups(model);
            UpdateIncomingModel(model);
            return model;
        }

        [HttpPost]
        public ExportModel Save(ExportModel model)
        {
            if (string.IsNullOrEmpty(model.SaveAs))
            {
                model.ValidationMessages.Add(ContextHelper.Services.TextService.Localize("MemberExport_SaveNotification"));
            }
            else
            {
                // Trial installs leave the model unchanged, so nothing is persisted and no
                // notification is shown.
                if (ProductLicense.Instance.IsTrial()) return model;
                // A copy gets a fresh id, so PersistState writes a new entry instead of
                // overwriting the one being edited.
                if (model.CreateCopy)
                    model.Id = Guid.NewGuid();
                StateHelper.PersistState(model.Id, model, model.Icon, model.SaveAs);
                // The last path segment matches the node ids built by the tree controller, so the
                // saved item is selected in the tree.
                model.Path = new []{ "MemberExport", "ExportRouter" , string.Format("ExportRouter/edit/{0}",model.Id)};
                model.ShowSavedNotification();
            }
             return model;
        }

        [HttpPost]
        public string Export(ExportModel model)
        {
            // The key is returned to the client, which passes it back to DoExport.
            string key = Guid.NewGuid().ToString();
            Caching.AddToCache(model,string.Format("ExportRouter/edit/{0}",key));
            return key;
        }

        [HttpGet]
        public void DoExport(string id)
        {
            if (ProductLicense.Instance.IsValid())
            {
                // The id arrives JSON-encoded, so a quoted string such as "\"abc\"" becomes abc
                // before it is used in the cache key.
                id = JsonConvert.DeserializeObject<string>(id);
                var model = Caching.GetFromCache<ExportModel>(string.Format("ExportRouter/edit/{0}", id));
                // The entry is removed before ExportMembers runs, so a key is used for one export
                // only.
                Caching.RemoveFromCache(string.Format("ExportRouter/edit/{0}", id));
                ExportHelper.ExportMembers(model);
            }
        }

        [HttpGet]
        public ExportFilterConfiguration GetFilterConfiguration(string memberType)
        {
            var filterConfiguration = new ExportFilterConfiguration();
            filterConfiguration.Fields.RenderFields(memberType);
            filterConfiguration.AddOperators();
            return filterConfiguration;
        }

        [HttpPost]
        public List<ExportFilterItem> AddFilterRow(List<ExportFilterItem> items)
        {
            // Appends one blank row and returns the same list; a null list throws
            // NullReferenceException.
            items.Add(new ExportFilterItem());
            return items;
        }

        private CheckBoxItemsModel MemberGroups()
        {
            var groups = new CheckBoxItemsModel();
            groups.AddOptions(MemberLogic.MemberGroups.Select(x => x.Name));
            groups.SelectAll();
            groups.SetColumns(1);
            return groups;
        }

        private DropDownSelectorModel MemberTypes()
        {
            var types = new DropDownSelectorModel();
            foreach (var memberType in MemberLogic.MemberTypes)
            {
                // The item's Name holds the member type alias, and Value holds its display name.
                types.DropDownItems.Add(new NameValue { Name = memberType.Alias, Value = memberType.Name });
            }
            types.SelectFirst();
            return types;
        }

        private void UpdateGroups(ExportModel model)
        {
            // The provider is matched by exact name against the selected export type. If nothing
            // matches, FileName, ContentType and Icon keep their current values.
            var exportProvider = ExportProviderFactory.GetExportProviders().FirstOrDefault(x => x.Name == model.ExportAs.SelectedItem);
            if (exportProvider == null) return;
            model.FileName = exportProvider.FileName;
            model.ContentType = exportProvider.ContentType;
            model.Icon = exportProvider.Icon;
        }

        private void UpdateIncomingModel(ExportModel model)
        {
            //If the filter is empty or null we want to add the first item in the filter
            //so it is visible on the page
            if (!model.ExportFilter.Items.IsNotNullOrEmpty())
            {
                model.ExportFilter.Items.Add(new ExportFilterItem());
            }
        }

        private DropDownSelectorModel ExportTypes()
        {
            var exportTypes = new DropDownSelectorModel();
            exportTypes.AddOptionsAndSelectFirst(ExportProviderFactory.GetExportProviders().Select(x => x.Name));
            return exportTypes;
        }

        private DropDownSelectorModel FieldSeperator()
        {
            var seperators = new DropDownSelectorModel();
            seperators.AddOptionsAndSelectFirst(new List<string> { ";", "," });
            return seperators;
        }

        private DropDownSelectorModel TextIndicators()
        {
            var indicators = new DropDownSelectorModel
            {
                DropDownItems =
                {
                    new NameValue {Name = string.Empty, Value = ContextHelper.Services.TextService.Localize("MemberExport_None")},
                    new NameValue {Name = "'", Value = "'"},
                    new NameValue {Name = "\"", Value = "\""}
                }
            };
            indicators.SelectFirst();
            return indicators;
        }

        [HttpGet]
        public LicenseModel LicenseInfo()
        {
            // A trial gets the trial message; any other license gets the invalid-license message
            // text, whatever IsValid returned.
            return new LicenseModel
            {
                LicenseError = !ProductLicense.Instance.IsValid(),
                TrialLicense = ProductLicense.Instance.IsTrial(),
                LicenseMessage = ProductLicense.Instance.IsTrial() ? ContextHelper.Services.TextService.Localize("MemberExport_TrialVersionActivated") : ProductLicense.Instance.GetInvalidLicenseMessage()
            };
        }
    }
}
