/*
 * Writes a posted FormProperty value back onto a model property by round-tripping the value
 * through JSON.
 */
using System.Reflection;
using MemberExport.UI.Definition;
using MemberExport.UI.Definition.Form;
using MemberExport.UI.Model;
using Newtonsoft.Json;

namespace MemberExport.UI.TypeExtensions
{
    public static class PropertyInfoExtensions
    {
        private static JsonSerializerSettings SerializerSettings
        {
            get
            {
                return new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Auto };
            }
        }

        public static void SetDynamicPropertyValue(this PropertyInfo prop, FormProperty dynamicProperty, PageModel model, IFieldValueConverter converter = null)
        {
            if (dynamicProperty != null)
            {
                // Serializing and reading back turns the client's loosely typed value into the
                // property's type; for example, a posted 5 becomes an int 5 for an int property.
                var value = JsonConvert.SerializeObject(dynamicProperty.Value);
                // With a converter, the value is read as a plain object (JSON objects become
                // JObject, whole numbers long), and the converter's result is set as it is. A null
                // FormProperty leaves the property unchanged.
                var converted = converter != null ? converter.FromUIValue(JsonConvert.DeserializeObject(value, typeof(object))) : JsonConvert.DeserializeObject(value, prop.PropertyType);
                prop.SetValue(model, converted);
            }
        }
    }
}
