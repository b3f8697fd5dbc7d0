using System;
using System.Reflection;
using Umbraco.Core.Persistence;

namespace MemberExport.Library.Helpers
{
    public static class DTOHelper
    {
        /// <summary>
        /// The table a DTO maps to, from its TableName attribute.
        /// </summary>
        public static string GetTableName(Type type)
        {
            return type.GetCustomAttribute<TableNameAttribute>()?.Value;
        }
    }
}
