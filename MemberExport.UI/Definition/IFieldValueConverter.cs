/*
 * Converts a field value to the UI's form and back.
 */
namespace MemberExport.UI.Definition
{
    public interface IFieldValueConverter
    {
        dynamic ToUIValue(dynamic value);
        dynamic FromUIValue(dynamic value);
    }
}
