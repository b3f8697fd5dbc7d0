/*
 * Type names used to tag member fields and criteria. Three are System.Data.DbType enum names; two
 * are SQL column type strings.
 */
namespace MemberExport.DAL
{
    public static class DBType
    {
        public static string DataDate { get { return global::System.Data.DbType.Date.ToString(); } }
        public static string DataInt { get { return global::System.Data.DbType.Int32.ToString(); } }
        public static string DataDecimal { get { return global::System.Data.DbType.Decimal.ToString(); } }
        public static string DataNtext { get { return "Nvarchar(MAX)"; } }
        public static string DataNvarchar { get { return "Nvarchar(450)"; } }

        /// <summary>
        /// Returns the matching known name, or an empty string for anything else, including null.
        /// The match is case-sensitive, so "int32" gives an empty string.
        /// </summary>
        public static string Parse(string value)
        {
            if (value == DataDate) { return DataDate; }
            if (value == DataInt) { return DataInt; }
            if (value == DataDecimal) { return DataDecimal; }
            if (value == DataNtext) { return DataNtext; }
            if (value == DataNvarchar) { return DataNvarchar; }
            return string.Empty;
        }
    }
}
