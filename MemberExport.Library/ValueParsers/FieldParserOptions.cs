/*
 * Carries a Break flag, false by default, that is passed to each parser call.
 */
namespace MemberExport.Library.ValueParsers {
    public class FieldParserOptions {

        private bool _break = false;

        public bool Break {
            get { return _break; }
            set { _break = value; }
        }
    }
}
