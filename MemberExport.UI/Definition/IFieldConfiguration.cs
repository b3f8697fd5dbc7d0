/*
 * Supplies the config dictionary for a form field's editor.
 */
using System.Collections.Generic;

namespace MemberExport.UI.Definition
{
    public interface IFieldConfiguration
    {
        IDictionary<string, dynamic> GetConfig();
    }
}
