using MemberExport.DAL.DBProviders;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MemberExport.Core;
using MemberExport.Core.Helpers;
using System.Configuration;
using MemberExport.DAL.TypeExtensions;

namespace MemberExport.DAL
{
    public class MemberData
    {
        /// <summary>
        /// Get all the members as per the criteria
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="membergroups"></param>
        /// <param name="memberTypeAlias"></param>
        /// <param name="amountOfRecords"></param>
        /// <param name="includeGroups"></param>
        /// <param name="orderByColumn"></param>
        /// <param name="orderByDirection"></param>
        /// <param name="criteria"></param>
        /// <returns></returns>
        public static IDataReader GetAllMembers(List<MemberFieldInfo> fields, List<string> membergroups, string memberTypeAlias,
            int amountOfRecords, 
            bool includeGroups, string orderByColumn, string orderByDirection,
            List<MemberCriteriaInfo> criteria)
        {
            var memberTypeService = ContextHelper.Services.MemberTypeService;
            // The member type alias must resolve to an existing member type, since its Id is read
            // directly.
            var memberType = memberTypeService.Get(memberTypeAlias);
            var memberTypeId = memberType.Id;

            var sqlParameters = new List<DbParameter>();

            var sbSqlOuter = new StringBuilder();
            var sbSqlInner = new StringBuilder();

            sbSqlInner.AppendFormat(@"(SELECT MIIT1.id, MIIT1.dataNvarchar, MIIT2.propertyTypeId FROM cmsPropertyType MIIT1 INNER JOIN cmsPropertyType MIIT2 ON MIIT1.alias = MIIT2.alias WHERE MIIT1.contentTypeId = {0}) MI ", memberTypeId);

            sbSqlInner.Append(@"INNER JOIN cmsPropertyData PD ON MI.id = PD.propertyTypeId
                            INNER JOIN umbracoNode U ON MI.dataNvarchar = U.uniqueId
                            ");

            // Must run before the criteria SQL is built, because criteria look up each field's
            // SQLField set here and in the join step.
            MemberData.AssignSQLFields(fields, sbSqlOuter);
            MemberData.AssignJoinFields(fields, sbSqlOuter, sbSqlInner);
            
            // Where condition for members
            MemberData.AssignMemberJoin(sbSqlOuter, sbSqlInner);
            // Only letters, digits, underscore, dot, brackets and spaces are accepted as an order
            // column, because it is inserted into the SQL as text; anything else falls back to
            // m1.id.
            if (string.IsNullOrWhiteSpace(orderByColumn) || !Regex.IsMatch(orderByColumn, @"^[A-Za-z0-9_.\[\] ]+$"))
            {
                orderByColumn = "m1.id";
            }
            // Direction becomes exactly ASC or DESC; null, blank or any other text gives ASC.
            orderByDirection = string.Equals((orderByDirection ?? string.Empty).Trim(), "DESC", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC";
            var orderBy = string.Format("ORDER BY {0} {1}", orderByColumn, orderByDirection);
            var topN = string.Empty;
            // Zero means no limit; any other value becomes a TOP clause, for example 50 gives "TOP
            // 50 ".
            if(amountOfRecords != 0)
                topN = string.Format("TOP {0} ", amountOfRecords);
            // Placeholder order differs from argument order: {3} is the TOP clause, {5} the criteria
            // text and {4} the ORDER BY after it.
            var sql = string.Format(@"SELECT {3} {0} FROM
                                (SELECT U.id, U.uniqueId FROM cmsMember M INNER JOIN umbracoNode U ON M.nodeId = U.id) m1
	                                INNER JOIN {1}

                                    WHERE m1.nodeObjectType = '4B5DE4EA-6D05-4440-B2A1-8D9AA8A6758A'{2} {5} {4}",
                                sbSqlOuter, // 0 - Fields
                                sbSqlInner, // 1 - PropertyData condition
                                GetWhereClauseForMemberGroups(membergroups), // 2 - Filter for membergroup
                                topN, // 3 - Amount of records
                                orderBy,
                                GetMemberCriteriaSQL(criteria, fields,sqlParameters)
                                );

            // The full query is logged only when the ShowQuery app setting is "true", in any
            // letter case.
            if (string.Format("{0}", System.Configuration.ConfigurationManager.AppSettings["MemberExport:ShowQuery"]).Equals("true", StringComparison.InvariantCultureIgnoreCase))
            {
                global::Umbraco.Core.Logging.LogHelper.Debug<MemberData>(string.Format("STARTING SQL: {0}", sql));
            }

            return DBProviderFactory.GetData(sql, sqlParameters);
        }

        #region Build SQL queries
        /// <summary>
        /// Get the search criteria combined with all available group by AND operator
        /// </summary>
        /// <param name="criteria"></param>
        /// <returns></returns>
        static string GetMemberCriteriaSQL(IEnumerable<MemberCriteriaInfo> criteria, IEnumerable<MemberFieldInfo> fields, List<DbParameter> sqlParameters)
        {
            // Each criterion whose alias matches a field with a SQLField adds one condition, joined
            // with AND to the query's own WHERE.
            if (!criteria.Any()) { return string.Empty; }
            var searchCriteriaSQL = new StringBuilder();
            foreach (var criterion in criteria)
            {
                // Get the SQL Field for matching alias of search criterion
                var matchingFieldSql = fields.FirstOrDefault(x => x.Alias == criterion.FieldAlias)?.SQLField;

                // Based on text value and criterion execute editing and add to search criteria SQL
                if (criterion.FieldType == DBType.DataNvarchar || criterion.FieldType == DBType.DataNtext)
                {
                    if (!string.IsNullOrWhiteSpace(matchingFieldSql))
                    {
                        searchCriteriaSQL.Append(" AND ");
                        searchCriteriaSQL.Append(matchingFieldSql.CreateCriteria(criterion.Operator, criterion.Value.AsString(),sqlParameters));
                    }
                }

                // Based on integer value and criterion execute editing and add to search criteria SQL
                if (criterion.FieldType == DBType.DataInt && !string.IsNullOrWhiteSpace(matchingFieldSql))
                {
                    // Boolean text is mapped to 1 or 0 before the integer conversion; this changes
                    // the criterion object passed in.
                    if (criterion.Value.AsString().Equals("true", StringComparison.InvariantCultureIgnoreCase))
                        criterion.Value = 1;
                    if (criterion.Value.AsString().Equals("false", StringComparison.InvariantCultureIgnoreCase))
                        criterion.Value = 0;

                    searchCriteriaSQL.Append(" AND ");
                    searchCriteriaSQL.Append(matchingFieldSql.CreateCriteria(criterion.Operator, criterion.Value.ToInt(),sqlParameters));
                }

                // Based on DateTime value and criterion execute editing and add to search criteria SQL
                if (criterion.FieldType == DBType.DataDate && !string.IsNullOrWhiteSpace(matchingFieldSql))
                {
                    searchCriteriaSQL.Append(" AND ");
                    searchCriteriaSQL.Append(matchingFieldSql.CreateCriteria(criterion.Operator, criterion.Value.ToDate(),sqlParameters));
                }
            }
            return searchCriteriaSQL.ToString();
        }
        /// <summary>
        /// Iterates through member fields collection and assigns SQLField to fields without a data column
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="sbSqlOuter"></param>
        static private void AssignSQLFields(IEnumerable<MemberFieldInfo> fields, StringBuilder sbSqlOuter)
        {
            //Filter by DataColumn is null or empty
            foreach (var field in fields.Where(x => string.IsNullOrEmpty(x.DataColumn)))
            {
                if (field.Alias == "id") // Id of member
                    field.SQLField = "m1.Id";

                if (field.Alias == "DateJoined") // Date created of member in umbracoUser table
                    field.SQLField = "m1.createDate";

                if (field.Alias == "SpecifiedBirthdate")
                    field.SQLField = "DATEDIFF(year, m1.createDate, GETDATE())";

                if (field.Alias == "Age") // Age of member (used for filtering only)
                    field.SQLField = "DATEDIFF(year, m1.createDate, GETDATE())";

                if (field.Alias == "Username")
                    field.SQLField = "m1.VersionId";

                if (field.Alias == "Password")
                    field.SQLField = "m1.nodeId";

                if (field.Alias == "MemberCount")
                    field.SQLField = "m1.nodeId";
            }
        }
        /// <summary>
        /// Join fields - Assigns the join fields to the outer & inner select statements
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="sbSqlOuter"></param>
        /// <param name="sbSqlInner"></param>
        static private void AssignJoinFields(IEnumerable<MemberFieldInfo> fields, StringBuilder sbSqlOuter, StringBuilder sbSqlInner)
        {
            // Append each property that has a data column
            AssignInnerFields(fields, sbSqlOuter, sbSqlInner, (p) => !string.IsNullOrEmpty(p.DataColumn));
        }
        /// <summary>
        /// Assigns the specified Sql string with member fields and their corresponding member fields data columns in inner join
        /// </summary>
        /// <param name="sbSqlOuter"></param>
        /// <param name="sbSqlInner"></param>
        static private void AssignMemberJoin(StringBuilder sbSqlOuter, StringBuilder sbSqlInner)
        {
            // Appends one membership condition per member group, joined with OR, plus one column
            // per group to the inner select; nothing is added when no groups exist.
            var sqlMemberGroup = new StringBuilder();
            var memberGroups = ContextHelper.Services.MemberGroupService.GetAll().OrderBy(x => x.Name);
            if (memberGroups.Any())
            {
                foreach (var item in memberGroups)
                {
                    if (sqlMemberGroup.Length > 0)
                        sqlMemberGroup.Append(" OR ");
                    // The SQL Server form uses CHARINDEX with CAST; the other form uses LOCATE
                    // with the group Id concatenated directly. The list is wrapped in commas, as
                    // the Id is, so the first and last group match too.
                    sqlMemberGroup.AppendFormat(IsSQLServer()
                        ? @"(CHARINDEX ("","" + CAST({0} AS nvarchar(MAX)) + "",',',',' + l.memberGroups + ',') > 0)"
                        : @"(LOCATE("","" + {0} + "","", ',' + l.memberGroups + ',') > 0)", item.Id);
                    sbSqlInner.AppendFormat(@", l{0}.memberGroups", item.Id);
                }
                sbSqlOuter.AppendFormat(@"INNER JOIN cmsMember l ON m1.id = l.nodeId
                                            LEFT JOIN umbracoUser2UserGroup _UUUG ON _UUUG.user = m1.id
                                            LEFT JOIN umbracoUserGroup _UUG ON _UUG.id = _UUUG.group
                                            LEFT JOIN umbracoUser _UU ON _UU.id = _UUUG.user {0}", sqlMemberGroup);
            }
        }
        /// <summary>
        /// Assigns Second Outer & Inner operations. Assigns SQLField in MemberFieldInfo
        /// </summary>
        static private void AssignInnerFields(IEnumerable<MemberFieldInfo> fields, StringBuilder sbSqlOuter, StringBuilder sbSqlInner, Func<MemberFieldInfo, bool> predicate)
        {
            foreach (var field in fields.Where(predicate))
            {
                // Ntext columns are cast to NVARCHAR(MAX) in the output; other columns are
                // selected as stored, with the field alias as the column name.
                if (field.DataColumn == DBType.DataNtext)
                {
                    sbSqlOuter.AppendFormat(@", CAST (PD{0}.{1} AS NVARCHAR(MAX)) AS [{2}]", field.PropertyID, field.DataColumn, field.Alias, GetConvertNTextType());
                }
                else
                {
                    sbSqlOuter.AppendFormat(@", PD{0}.{1} [{2}]", field.PropertyID, field.DataColumn, field.Alias);
                }
                // Sets SQLField so criteria on this field refer to the same property-data alias.
                field.SQLField = string.Format("PD{0}.{1}", field.PropertyID, field.DataColumn);
                sbSqlInner.AppendFormat(@",PD{0}.[{0}]", field.PropertyID);
            }
        }

        /// <summary>
        /// Group names that cannot be found are skipped, so an empty list passed in, or one naming
        /// no existing group, gives an empty string and no filter.
        /// </summary>
        static string GetWhereClauseForMemberGroups(List<string> memberGroups)
        {
            var sqlMemberGroups = string.Empty;
            if (memberGroups.Count > 0)
            {
                var sqlBuilder = new StringBuilder();
                var memberGroupIDs = new List<int>();
                foreach (var item in memberGroups)
                {
                    var memberGroup = ContextHelper.Services.MemberGroupService.GetByName(item);
                    if (memberGroup != null)
                    {
                        memberGroupIDs.Add(memberGroup.Id);
                    }
                }
                foreach (var item in memberGroupIDs)
                {
                    if (sqlBuilder.Length > 0)
                        sqlBuilder.Append(",");
                    sqlBuilder.AppendFormat(@"{0}", item);
                }
                if (memberGroupIDs.Count > 0)
                    sqlMemberGroups = string.Format(@" AND m1.Id IN (SELECT DISTINCT(memberId) FROM umbracoMember2MemberGroup WHERE memberGroup IN ({0}))", sqlBuilder);
            }
            return sqlMemberGroups;
        }
        #endregion

        static string GetConvertNTextType()
        {
            if (global::Umbraco.Core.ApplicationContext.Current.DatabaseContext.DatabaseProvider != global::Umbraco.Core.Persistence.DatabaseProviders.SqlServer)
            {
                return "NVARCHAR(MAX)";
            }
            else
            {
                return "NVARCHAR(MAX)";
            }
        }

        static bool IsSQLServer()
        {
            return global::Umbraco.Core.ApplicationContext.Current.DatabaseContext.DatabaseProvider == global::Umbraco.Core.Persistence.DatabaseProviders.SqlServer;
        }

    }
}
