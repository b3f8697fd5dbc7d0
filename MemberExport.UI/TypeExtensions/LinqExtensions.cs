/*
 * Sorts a sequence or a query by a property named in a string. Each method finds the property by
 * case-insensitive name and builds the lambda x => x.Property. It then invokes the two-parameter
 * OrderBy or OrderByDescending of Enumerable or Queryable through reflection, with the element and
 * key types filled in. The enumerable versions compile the lambda into a delegate; the queryable
 * versions pass the expression tree so the query provider can translate it. An unknown name throws
 * SortColumnNotFoundException before any sorting.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using MemberExport.UI.Exceptions;

namespace MemberExport.UI.TypeExtensions
{
    public static class LinqExtensions
    {
        
        private static PropertyInfo GetPropertyInfo(Type type, string name)
        {
            // Only public properties are searched; when two names differ only in case, the first
            // one returned is used.
            var property = type.GetProperties().FirstOrDefault(p => p.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));

            if (property == null)
            {
                throw new SortColumnNotFoundException(name, type); 
            }

            return property;
        }

        private static LambdaExpression GetOrderExpression(Type type, PropertyInfo pi)
        {
            var paramExpr = Expression.Parameter(type);
            // Uses pi.Name, the property's real casing, so the name "email" still binds to a
            // property called Email.
            var expr = Expression.PropertyOrField(paramExpr, pi.Name);
            var expression = Expression.Lambda(expr, paramExpr);

            return expression;
        }

        public static System.Collections.Generic.IEnumerable<T> OrderBy<T>(
            this System.Collections.Generic.IEnumerable<T> query,
            string name)
        {
            var pi = GetPropertyInfo(typeof(T), name);
            var expression = GetOrderExpression(typeof(T), pi);

            // Enumerable has one OrderBy with two parameters (source, keySelector); the overload
            // that also takes a comparer is excluded by the parameter count.
            var method = typeof(System.Linq.Enumerable).GetMethods().FirstOrDefault(m => m.Name == "OrderBy" && m.GetParameters().Length == 2);
            var generic = method.MakeGenericMethod(new[] {typeof(T), pi.PropertyType});
            // Compile turns the expression into a Func. An exception thrown inside the invoked
            // method reaches the caller wrapped in TargetInvocationException.
            var ret = generic.Invoke(null, new object[] {query, expression.Compile()});
            return (System.Collections.Generic.IEnumerable<T>)ret;
        }

        public static IQueryable<T> OrderBy<T>(
            this IQueryable<T> query,
            string name)
        {
            var pi = GetPropertyInfo(typeof(T), name);
            var expression = GetOrderExpression(typeof(T), pi);

            var method = typeof(Queryable).GetMethods().FirstOrDefault(m => m.Name == "OrderBy" && m.GetParameters().Length == 2);
            var generic = method.MakeGenericMethod(new[] {typeof(T), pi.PropertyType});
            // The expression itself is passed because Queryable.OrderBy takes
            // Expression<Func<T,TKey>>. Expression.Lambda built it with that runtime type, and
            // MakeGenericMethod set TKey to pi.PropertyType to match.
            var ret = generic.Invoke(null, new object[] {query, expression});
            return (IQueryable<T>)ret;
        }

        public static System.Collections.Generic.IEnumerable<T> OrderByDescending<T>(
            this System.Collections.Generic.IEnumerable<T> query,
            string name)
        {
            var pi = GetPropertyInfo(typeof(T), name);
            var expression = GetOrderExpression(typeof(T), pi);

            // Same as OrderBy above, except that it calls the descending method; ordering is
            // deferred until the result is enumerated.
            var method = typeof(System.Linq.Enumerable).GetMethods().FirstOrDefault(m => m.Name == "OrderByDescending" && m.GetParameters().Length == 2);
            var generic = method.MakeGenericMethod(new[] {typeof(T), pi.PropertyType});
            var ret = generic.Invoke(null, new object[] {query, expression.Compile()});
            return (System.Collections.Generic.IEnumerable<T>)ret;
        }

        public static IQueryable<T> OrderByDescending<T>(
            this IQueryable<T> query,
            string name)
        {
            var pi = GetPropertyInfo(typeof(T), name);
            var expression = GetOrderExpression(typeof(T), pi);

            var method = typeof(Queryable).GetMethods().FirstOrDefault(m => m.Name == "OrderByDescending" && m.GetParameters().Length == 2);
            var generic = method.MakeGenericMethod(new[] {typeof(T), pi.PropertyType});
            var ret = generic.Invoke(null, new object[] {query, expression});
            return (IQueryable<T>)ret;
        }
    }
}
