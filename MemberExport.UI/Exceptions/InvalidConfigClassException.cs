/*
 * Thrown for a type that does not implement IFieldConfiguration; the message gives its full name.
 */
using System;
using System.Net.Http;

namespace MemberExport.UI.Exceptions
{
    public class InvalidConfigClassException : ApplicationException
    {
        public InvalidConfigClassException(Type type) : base(string.Format("Type {0} does not implement IFieldConfiguration", type.FullName))
        {
        }
    }
}
