/*
 * Thrown for a type that does not implement IFieldValueConverter; the message names the type by
 * its full name.
 */
using System;
using System.Net.Http;

namespace MemberExport.UI.Exceptions
{
    public class InvalidFieldValueConverterClassException : ApplicationException
    {
        public InvalidFieldValueConverterClassException(Type type) : base(string.Format("Type {0} does not implement IFieldValueConverter", type.FullName))
        {
        }
    }
}
