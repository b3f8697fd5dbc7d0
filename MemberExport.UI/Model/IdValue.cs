/*
 * A plain pair of an integer id and a string value, with no JSON name attributes.
 */
namespace MemberExport.UI.Model
{
    public class IdValue
    {
        public int Id { get; set; }
        public string Value { get; set; }
    }
}
