/*
 * Holds a parser instance, the property editor alias it serves and an integer priority. The parser
 * and the alias can be set only through internal setters within this assembly, while Priority is
 * publicly settable.
 */
namespace MemberExport.Library.ValueParsers {
    public class ValueParserInfo {

        private IValueParser _valueParser;
        private string _propertyEditorAlias;
        private int _priority;

        public IValueParser ValueParser {
            get { return _valueParser; }
        }

        internal void SetParser(IValueParser valueParser) {
            _valueParser = valueParser;
        }

        public string PropertyEditorAlias {
            get { return _propertyEditorAlias; }
        }

        internal void SetAlias(string propertyEditorAlias) {
            _propertyEditorAlias = propertyEditorAlias;
        }

        public int Priority {
            get { return _priority; }
            set { _priority = value; }
        }
    }
}
