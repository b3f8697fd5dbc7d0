/*
 * Thrown when a sort column is not a property of the given class; the message names both.
 */
using System;

namespace MemberExport.UI.Exceptions
{
    public class SortColumnNotFoundException: ApplicationException
    {
        public SortColumnNotFoundException(string column, Type type) : base(string.Format("Class {0} does contail property {1}", type.FullName, column))
        {
            
        }
    }
}
