/*
 * Builds SQL fragments that compare a text field with a value, adding that value to the caller's
 * parameter list under a name derived from the list's size. Equality tests pass the value
 * unchanged, while the contains forms wrap it for a LIKE match.
 */
namespace MemberExport.DAL.TypeExtensions
{
    using System.Collections.Generic;

    internal static class StringCriteriaExtensions
    {
        public static string CreateCriteria(this string fieldName, string operatorAlias, string value,
            List<DBProviders.DbParameter> parameters)
        {
            // Computed before the switch but used only when a case adds a parameter; an empty list
            // gives p0.
            var paramName = $"p{parameters.Count}";

            switch (operatorAlias)
            {
                case "is":
                    parameters.Add(new DBProviders.DbParameter
                    {
                        Name = paramName,
                        Value = value
                    });
                    return fieldName.Is(paramName);
                case "isNot":
                    parameters.Add(new DBProviders.DbParameter
                    {
                        Name = paramName,
                        Value = value
                    });
                    return fieldName.IsNot(paramName);
                case "contains":
                    // Surrounding the value with % matches it anywhere in the field, so "abc" is
                    // sent as "%abc%".
                    parameters.Add(new DBProviders.DbParameter
                    {
                        Name = paramName,
                        Value = $"%{value}%"
                    });
                    return fieldName.MustContain(paramName);
                case "doesNotContain":
                    parameters.Add(new DBProviders.DbParameter
                    {
                        Name = paramName,
                        Value = $"%{value}%"
                    });
                    return fieldName.NotContains(paramName);
                // Unlike the date and integer versions, an unknown alias adds no parameter here,
                // so the list count and the next generated name stay unchanged.
                default:
                    return string.Empty;
            }
        }

        private static string Is(this string fieldName, string paramName)
        {
            return $" {fieldName} = @{paramName} ";
        }

        private static string IsNot(this string fieldName, string paramName)
        {
            return $" {fieldName} <> @{paramName} ";
        }

        private static string MustContain(this string fieldName, string paramName)
        {
            return $" {fieldName} like @{paramName} ";
        }

        private static string NotContains(this string fieldName, string paramName)
        {
            return $" {fieldName} not like @{paramName} ";
        }
    }
}
