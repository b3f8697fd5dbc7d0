namespace MemberExport.Library.Types
{
    /// <summary>
    /// Option pair; Id is object so it can hold any key type.
    /// </summary>
    public class Prevalue
    {
        private object _Id { get; set; }
        private string _Value { get; set; }

        public Prevalue()
        {

        }

        public object Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        /// <summary>
        /// The id as text, as checkbox and dropdown values store it.
        /// </summary>
        public string Key
        {
            get { return $"{Id}"; }
        }
    }
}
