/*
 * Builds the list of exportable fields for a member type, and serves cached, name-sorted lists of
 * member types and member groups. GetMemberFields first adds nine built-in member fields, each
 * with a localized label and an editor alias, and passes each one through AddWhenNotExcluded. It
 * then appends those generic properties of the member type whose alias the configured exclusion
 * list does not contain. MemberTypes and MemberGroups read the shared cache first and query the
 * Umbraco services only on a miss, then store the sorted result under their own cache keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Umbraco.Core.Models;
using MemberExport.Core;
using MemberExport.Core.Extensions;
using MemberExport.Core.Helpers;
using MemberExport.DAL;
using MemberExport.DAL.Model;
using MemberExport.Library.Config;
using MemberExport.Library.Extensions;
using MemberExport.Library.Helpers;
using MemberExport.Library.Types;

namespace MemberExport.Library.Members
{
    public static class MemberLogic
    {
        /// <summary>
        /// Returns all default Umbraco member fields and the generic properties of the member type.
        /// </summary>
        /// <returns>
        /// Collection of member fields
        /// </returns>
        public static List<MemberField> GetMemberFields(string memberTypeAlias)
        {
            // The list order is the order of the Add calls: the built-in fields in a fixed
            // sequence first, then the generic properties in the order GenericProperties yields
            // them.
            List<MemberField> returnValue = new List<MemberField>();

            // Built-in fields set only Alias, Text and PropertyEditorAlias, so their PropertyId
            // and DatatypeNodeId stay at 0, unlike the generic properties added at the end.
            returnValue.AddWhenNotExcluded(new MemberField
            {
                Alias = MemberExportConstants.UmbracoAlias.Id,
                Text = ContextHelper.Services.TextService.Localize(MemberExportConstants.Localization.ContentId),
                PropertyEditorAlias = MemberExportConstants.PropertyEditorAlias.NumericEditor
            });

            returnValue.AddWhenNotExcluded(new MemberField
            {
                Alias = MemberExportConstants.UmbracoAlias.Key,
                Text = ContextHelper.Services.TextService.Localize(MemberExportConstants.Localization.MemberKey),
                PropertyEditorAlias = MemberExportConstants.PropertyEditorAlias.TextBox
            });

            returnValue.AddWhenNotExcluded(new MemberField
            {
                Alias = MemberExportConstants.UmbracoAlias.Login,
                Text = ContextHelper.Services.TextService.Localize(MemberExportConstants.Localization.Login),
                PropertyEditorAlias = MemberExportConstants.PropertyEditorAlias.TextBox
            });

            // Comments and IsApproved get String.Empty as their editor alias rather than an editor
            // constant. Code that maps an alias to an editor finds no known editor for them, but
            // it never sees null.
            returnValue.AddWhenNotExcluded(new MemberField
            {
                Alias = MemberExportConstants.UmbracoAlias.Comments,
                Text = ContextHelper.Services.TextService.Localize(MemberExportConstants.Localization.Comments),
                PropertyEditorAlias = String.Empty
            });

            returnValue.AddWhenNotExcluded(new MemberField
            {
                Alias = MemberExportConstants.UmbracoAlias.FailedLogins,
                Text = ContextHelper.Services.TextService.Localize(MemberExportConstants.Localization.FailedLogins),
                PropertyEditorAlias = MemberExportConstants.PropertyEditorAlias.NumericEditor
            });

            returnValue.AddWhenNotExcluded(new MemberField
            {
                Alias = MemberExportConstants.UmbracoAlias.IsApproved,
                Text = ContextHelper.Services.TextService.Localize(MemberExportConstants.Localization.IsApproved),
                PropertyEditorAlias = String.Empty
            });

            returnValue.AddWhenNotExcluded(new MemberField
            {
                Alias = MemberExportConstants.UmbracoAlias.IsLockedOut,
                Text = ContextHelper.Services.TextService.Localize(MemberExportConstants.Localization.IsLockedOut),
                PropertyEditorAlias = MemberExportConstants.PropertyEditorAlias.TrueOrFalse
            });

            returnValue.AddWhenNotExcluded(new MemberField
            {
                Alias = MemberExportConstants.UmbracoAlias.LastLockoutDate,
                Text = ContextHelper.Services.TextService.Localize(MemberExportConstants.Localization.LastLockoutDate),
                PropertyEditorAlias = MemberExportConstants.PropertyEditorAlias.DateTime
            });

            returnValue.AddWhenNotExcluded(new MemberField
            {
                Alias = MemberExportConstants.UmbracoAlias.LastLoginDate,
                Text = ContextHelper.Services.TextService.Localize(MemberExportConstants.Localization.LastLogin),
                PropertyEditorAlias = MemberExportConstants.PropertyEditorAlias.DateTime
            });

            // A generic property is kept unless the configuration singleton's
            // ExcludePropertiesConfiguration contains its alias. Kept properties also carry their
            // data type id and property id, which the built-in fields leave at 0.
            returnValue.AddRange(
                UmbracoPropertyData.GenericProperties(memberTypeAlias)
                    .Where(x => !Types.SingleTon<Configuration>.Instance.ExcludePropertiesConfiguration.Contains(x.Alias))
                    .Select(x => new MemberField
                    {
                        Alias = x.Alias,
                        Text = x.Name,
                        PropertyEditorAlias = x.GetPropertyEditorAlias(),
                        DatatypeNodeId = x.DataTypeDefinitionId,
                        PropertyId = x.Id
                    }));

            return returnValue;
        }

        /// <summary>
        /// Returns all available member types from the Umbraco database
        /// </summary>
        /// <value>
        /// IMemberType list
        /// </value>
        public static List<IMemberType> MemberTypes
        {
            get
            {
                // A miss shows up as null. An empty list cached earlier counts as a hit and is
                // returned without a service call.
                List<IMemberType> returnValue = Caching.GetFromCache<List<IMemberType>>(MemberExportConstants.Caching.MemberTypes);

                if (returnValue == null)
                {
                    // The list is sorted by Name before it is cached, so every caller gets the
                    // same alphabetical order.
                    returnValue = ContextHelper.Services.MemberTypeService.GetAll().OrderBy(x => x.Name).ToList();
                    // The result is stored with 1 as the third argument. Each getter fills its own
                    // key, so member types and member groups expire and reload separately.
                    Caching.AddToCache(returnValue, MemberExportConstants.Caching.MemberTypes, 1);
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Returns all available member groups from the Umbraco database
        /// </summary>
        /// <value>
        /// IMemberGroup list
        /// </value>
        public static List<IMemberGroup> MemberGroups
        {
            get
            {
                // Same cache-then-service pattern as MemberTypes, under the member-groups key.
                List<IMemberGroup> returnValue = Caching.GetFromCache<List<IMemberGroup>>(MemberExportConstants.Caching.MemberGroups);

                if (returnValue == null)
                {
                    returnValue = ContextHelper.Services.MemberGroupService.GetAll().OrderBy(x => x.Name).ToList();
                    Caching.AddToCache(returnValue, MemberExportConstants.Caching.MemberGroups, 1);
                }

                return returnValue;
            }
        }
    }
}
