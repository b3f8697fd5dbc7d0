/*
 * Helpers that write user feedback and tab structure onto a PageModel. The notification and
 * message helpers fill the status and lists that the model creates on demand. EnsureTab,
 * GetAllProperties and LocalizeLabels are internal support for PropertyEditorService. Tab and
 * property labels hold translation keys when tabs are built, and LocalizeLabels replaces them with
 * translated text, so it belongs after SetUmbPropertyCollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MemberExport.Core;
using MemberExport.Core.Helpers;
using MemberExport.UI.Definition.Form;
using MemberExport.UI.Model;

namespace MemberExport.UI.TypeExtensions
{
    public static class PageModelExtensions
    {
        public static void SetNotification(this PageModel model, string header, string description, bool error)
        {
            model.NotificationStatus.Header = header;
            model.NotificationStatus.Description = description;
            model.NotificationStatus.IsError = error;
        }
        
        /// <summary>
        /// Uses the localized default header. Unlike SetNotification, it leaves IsError as it was.
        /// </summary>
        public static void ShowSavedNotification(this PageModel model)
        {
            ShowSavedNotification(model, TranslationHelper.Localize("memberExportGeneral/memberExportSavedHeader"));
        }

        public static void ShowSavedNotification(this PageModel model, string header)
        {
            model.NotificationStatus.Header = header;            
            model.NotificationStatus.Description = TranslationHelper.Localize("memberExportGeneral/memberExportSaved");            
        }

        public static void ValidateLicense(this PageModel model)
        {
            // Adds a message only when ProductLicense reports an invalid license, which makes
            // IsInValid true.
            if (!ProductLicense.Instance.IsValid())
            {
                model.ValidationMessages.Add(TranslationHelper.Localize("memberExportGeneral/crudLicenseError"));
            }
        }

        public static void AddExceptionMessage(this PageModel model, Exception ex)
        {
            // Only the exception's own Message is shown, not its inner exceptions.
            model.ValidationMessages.Add($"Error during submit: {ex.Message}");
        }

        internal static FormTab EnsureTab(this PageModel model, string tabAlias, string tabNameKey)
        {
            // A null or blank alias goes to one shared default tab with a fixed translation key,
            // and the key passed in is ignored.
            if (string.IsNullOrWhiteSpace(tabAlias)) {
                tabAlias = "defaultTab";
                tabNameKey = "memberExportGeneral/defaultTab";
            }

            // The alias match is exact and case-sensitive; a match returns the existing tab
            // instead of adding a second one.
            var tab = model.Tabs.FirstOrDefault(t => t.Alias.Equals(tabAlias));
            if (tab != null) return tab;
            // Id is the tab's position at creation: 0 for the first tab, 1 for the next. Label
            // holds a key until LocalizeLabels runs.
            tab = new FormTab {Alias = tabAlias, Label = tabNameKey, Id = model.Tabs.Count};
            model.Tabs.Add(tab);
            return tab;
        }

        internal static IEnumerable<FormProperty> GetAllProperties(this PageModel model)
        {
            // Flattens tabs in order, so when aliases repeat, SetProperties' FirstOrDefault finds
            // the property in the earliest tab.
            return model.Tabs.SelectMany(p => p.Properties);
        }

        internal static void LocalizeLabels(this PageModel model)
        {
            // localize tab names and property descriptions/labels
            foreach (var formTab in model.Tabs)
            {
                formTab.Label = TranslationHelper.Localize(formTab.Label);
                    
                foreach (var property in formTab.Properties)
                {
                    // Labels are always translated and get an upper-case first letter. Blank
                    // descriptions are skipped, so no lookup is made for an empty key.
                    property.Label = TranslationHelper.Localize(property.Label).CapitalizeFirstCharacter();
                    if (!string.IsNullOrWhiteSpace(property.Description))
                    {
                        property.Description = TranslationHelper.Localize(property.Description);
                    }
                }
            }
        }
    }
}
