/*
 * Describes one member property for export: its id, alias and the column type its value is read
 * as, derived from the data type's dbType at construction. Aliases in a fixed list with data type
 * -92 are forced to DATETIME. SQLField is the only property with a public setter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MemberExport.Core.Helpers;

namespace MemberExport.DAL
{
    public class MemberFieldInfo
    {
        private int _PropertyId;
        private string _DataColumn;
        private string _Alias;
        private string _sqlField;

        public MemberFieldInfo(int propertyId, int dataTypeID, string alias)
        {
            PropertyID = propertyId;
            Alias = alias;
            // Queries the Umbraco database directly, so construction needs a live
            // ApplicationContext; the dbType string goes through DBType.Parse before it is stored.
            DataColumn = DBType.Parse(global::Umbraco.Core.ApplicationContext.Current.DatabaseContext.Database.ExecuteScalar<string>(@"SELECT [dbType] FROM [cmsDataType] WHERE [nodeId] = @0", dataTypeID));

            // The alias comparison ignores case, and a listed alias replaces the parsed column
            // type.
            if (dataTypeID == -92 && DateDBTypes().FirstOrDefault(x => x.ToLower() == Alias.ToLower()) != null)
            {
                DataColumn = "DATETIME";
            }
        }

        public int PropertyID { get { return _PropertyId; } private set { _PropertyId = value; } }
        public string DataColumn { get { return _DataColumn; } private set { _DataColumn = value; } }
        public string Alias { get { return _Alias; } private set { _Alias = value; } }
        public string SQLField { get { return _sqlField; } set { _sqlField = value; } }
        
        private List<string> DateDBTypes()
        {
            return new List<string>()
            {
                "umbracoBirthday",
                "umbracoBirthday",
                "umbracoExpiryDate",
                "umbracoActiveSchedulePublishFrom",
                "umbracoActiveScheduleUnpublishedAt",
                "upuBirthday"
            };
        }
    }
}
