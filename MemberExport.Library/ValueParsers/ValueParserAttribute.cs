/*
 * Tags a parser class with a property editor alias and a priority. A class may carry several of
 * these attributes, one per alias, and subclasses inherit them.
 */
using System;

namespace MemberExport.Library.ValueParsers{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class ValueParserAttribute : Attribute {

        private string _propertyEditorAlias;
        private ValueParserPrio _priority;

        public string PropertyEditorAlias {
            get { return _propertyEditorAlias; }
            set { _propertyEditorAlias = value; }
        }

        public ValueParserPrio Priority {
            get { return _priority; }
            set { _priority = value; }
        }

        /// <summary>
        /// Priority is Medium unless the attribute usage sets it.
        /// </summary>
        public ValueParserAttribute() : base() {
            this.Priority = ValueParserPrio.Medium;
        }

    }

}
