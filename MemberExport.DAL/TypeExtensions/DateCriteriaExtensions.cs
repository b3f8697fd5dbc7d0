/*
 * Turns a date field, an operator alias and a value into a SQL comparison fragment. The value is
 * appended to a parameter list shared with the caller, and the fragment refers to it by name.
 */
namespace MemberExport.DAL.TypeExtensions
{
    using System;
    using System.Collections.Generic;
    
    internal static class DateCriteriaExtensions
    {
        public static string CreateCriteria(this string fieldName, string operatorAlias, DateTime value,
            List<DBProviders.DbParameter> parameters)
        {
            // Names come from the list's current count, so successive calls give p0, p1 and so on;
            // with two parameters already present, this one is p2.
            var paramName = $"p{parameters.Count}";

            parameters.Add(new DBProviders.DbParameter
            {
                Name = paramName,
                Value = value
            });

            // Only "before" and "after" produce a fragment.
            return operatorAlias switch
            {
                "before" => fieldName.Before(paramName),
                "after" => fieldName.After(paramName),
                _ => string.Empty
            };
        }
        
        private static string Before(this string fieldName, string paramName)
        {
            return $" {fieldName}  < @{paramName}";
        }
        
        private static string After(this string fieldName, string paramName)
        {
            return $" {fieldName} > @{paramName} ";
        }
    }
}
