/*
 * Translates between a stored value and the name of the matching option in configuration class T.
 * GetConfig flattens those entries of T's config that are Dictionary<int, IDictionary<string,
 * object>> into ListItems, with the integer key as Name and the entry's value as Value. Entries of
 * other types are ignored. ToUIValue finds an option by value and returns its key, and FromUIValue
 * maps a key back to its value.
 */
using System.Collections.Generic;
using System.Linq;
using MemberExport.Core;
using MemberExport.UI.Definition;
using MemberExport.UI.Model;

namespace MemberExport.UI.ValueConverters
{
    public class ConfigurationValueConverter<T> : IFieldValueConverter where T : IFieldConfiguration, new()
    {
        public object FromUIValue(object o)
        {
            // Equals compares the string Name with o as an object, so o has to be a string: a
            // posted "2" matches, an integer 2 does not. No match gives null.
            return GetConfig().FirstOrDefault(c => c.Name.Equals(o))?.Value;
        }

        public object ToUIValue(object o)
        {
            var items = GetConfig();

            // A value with no matching option shows the first option instead, or null when T
            // yields no options.
            return items.FirstOrDefault(c => c.Value.Equals(o.AsString()))?.Name ?? items.FirstOrDefault()?.Name;
        }

        public List<ListItem> GetConfig()
        {
            var config = new T().GetConfig();
            var uiConfig = new List<ListItem>();
            foreach (var keyValuePair in config)
            {
                if (keyValuePair.Value is Dictionary<int, IDictionary<string, object>> value)
                    foreach (var val in value)
                        uiConfig.Add(new ListItem
                        {
                            Name = val.Key.AsString(),
                            Value = val.Value["value"].AsString()
                        });
            }

            return uiConfig;
        }
    }
}
