/*
 * Exception whose message formats the AttributeNotSet constant with the class name passed in.
 */
namespace MemberExport.Library.Exceptions
{
    using System;

    public class AttributeMissingException : ApplicationException
    {
        #region Constructors

        public AttributeMissingException(string className)
            : base(string.Format(Constants.Exception.AttributeNotSet, className))
        {
        }
        #endregion
    }
}
