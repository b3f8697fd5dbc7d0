/*
 * Builds a SQL comparison fragment for an integer field. The value is registered as a new named
 * parameter in the caller's list, and the returned text references it as @pN. Callers join the
 * fragments themselves, and the surrounding spaces keep them apart when concatenated.
 */
namespace MemberExport.DAL.TypeExtensions
{
    using System.Collections.Generic;
    
    internal static class IntCriteriaExtensions
    {
        public static string CreateCriteria(this string fieldName, string operatorAlias, int value,
            List<DBProviders.DbParameter> parameters)
        {
            // Derived from the list size before adding, so an empty list yields p0 and the next
            // call yields p1.
            var paramName = $"p{parameters.Count}";

            parameters.Add(new DBProviders.DbParameter
            {
                Name = paramName,
                Value = value
            });

            // "equals" and "is" both map to the same = test. Any other alias returns an empty
            // string, but the parameter has already been added above.
            return operatorAlias switch
            {
                "equals" => fieldName.Is(paramName),
                "is" => fieldName.Is(paramName),
                "doesNotEqual" => fieldName.IsNot(paramName),
                "greaterThan" => fieldName.GreaterThan(paramName),
                "lessThan" => fieldName.LessThan(paramName),
                _ => string.Empty
            };
        }
        
        private static string Is(this string fieldName, string paramName)
        {
            return $" {fieldName} = @{paramName} ";
        }

        private static string IsNot(this string fieldName, string paramName)
        {
            return $" {fieldName} <> @{paramName} ";
        }
        
        private static string GreaterThan(this string fieldName, string paramName)
        {
            return $" {fieldName}  > @{paramName}  ";
        }
        
        private static string LessThan(this string fieldName, string paramName)
        {
            return $" {fieldName} < @{paramName}  ";
        }

    }
}
