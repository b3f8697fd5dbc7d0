/*
 * Stores and reads saved export states in the Umbraco database. Each state is keyed by a Guid and
 * holds a display name, an icon and a serialised export state. SaveState first makes the name
 * distinct through GetNormalizedStateName. It then inserts a row, or updates the existing one if a
 * name is already stored for the Guid. The other methods are single queries: the stored name, the
 * export state, the menu items and deletion.
 */
namespace MemberExport.Library.DAL
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using MemberExport.Core.Helpers;
    using MemberExport.Library.Types;

    public class State
    {
        #region Internal methods

        internal static void SaveState(Guid guid, string stateName, string icon, string exportState)
        {
            stateName = GetNormalizedStateName(guid, stateName);

            if (!StateExists(guid))
            {
                InsertState(guid, stateName, icon, exportState);
            }
            else
            {
                UpdateState(guid, stateName, icon, exportState);
            }
        }

        /// <summary>
        /// A Guid counts as saved when the stored-name query returns a non-empty string.
        /// </summary>
        private static bool StateExists(Guid guid)
        {
            return !string.IsNullOrEmpty(GetStoredStateName(guid));
        }

        public static string GetStoredStateName(Guid stateIdentifier)
        {
            return global::Umbraco.Core.ApplicationContext.Current.DatabaseContext.Database.ExecuteScalar<string>(PackageSQL.SelectStateName, stateIdentifier);
        }

        private static void InsertState(Guid guid, string stateName, string icon, string exportState)
        {
            global::Umbraco.Core.ApplicationContext.Current.DatabaseContext.Database.Execute(PackageSQL.InsertState, new object[] { guid, stateName, icon, exportState });
        }

        private static void UpdateState(Guid guid, string stateName, string icon, string exportState)
        {
            global::Umbraco.Core.ApplicationContext.Current.DatabaseContext.Database.Execute(PackageSQL.UpdateState, new object[] { guid, stateName, icon, exportState });
        }

        #endregion

        #region Private methods

        private static string GetNormalizedStateName(Guid guid, string stateName, int index = 0)
        {
            var name = index == 0 ? stateName : $"{stateName}{index}";

            // ExistStateName is run with the candidate name and the Guid; any positive count moves
            // on to the next numeric suffix.
            var count = global::Umbraco.Core.ApplicationContext.Current.DatabaseContext.Database.ExecuteScalar<int>(PackageSQL.ExistStateName, name, guid);

            if (count > 0)
            {
                index++;
                // Recurses until a free name is found: if "Export" and "Export1" are both taken,
                // the result is "Export2".
                return GetNormalizedStateName(guid, stateName, index);
            }
            return name;
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// The serialised export state stored for the identifier.
        /// </summary>
        internal static string LookupState(Guid stateIdentifier)
        {
            return global::Umbraco.Core.ApplicationContext.Current.DatabaseContext.Database.ExecuteScalar<string>(PackageSQL.SelectExportState, stateIdentifier);
        }

        #endregion

        #region Public methods

        public static List<MenuType> GetSavedItemsForMenu()
        {
            // Fetch maps each row returned by SelectItem onto a MenuType.
            return global::Umbraco.Core.ApplicationContext.Current.DatabaseContext.Database.Fetch<MenuType>(PackageSQL.SelectItem).ToList();
        }

        public static void DeleteItem(Guid id)
        {
            global::Umbraco.Core.ApplicationContext.Current.DatabaseContext.Database.Execute(PackageSQL.DeleteItem, new object[] {id});
        }

        #endregion
    }

}
