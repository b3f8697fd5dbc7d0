/*
 * Maps between a PageModel's properties marked with MemberExportEditorField and the tabbed
 * FormProperty list that the client edits. SetUmbPropertyCollection builds Tabs from the property
 * values, choosing a view, converting each value and attaching configuration. SetProperties reads
 * the posted Tabs back into the properties by matching each attribute's alias. Both methods walk
 * the same attributed property list, so aliases should be unique per model for values to land on
 * the right property. A converter type named by the attribute is instantiated anew on every call,
 * in both directions.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MemberExport.Core;
using MemberExport.UI.Attributes;
using MemberExport.UI.Definition;
using MemberExport.UI.Definition.Form;
using MemberExport.UI.Exceptions;
using MemberExport.UI.TypeExtensions;
using Umbraco.Core;
using Umbraco.Core.ObjectResolution;

namespace MemberExport.UI.Services.UI
{
    /// <summary>
    /// The class has no fields; each call works only on the model passed in.
    /// </summary>
    public class PropertyEditorService : SingleTon<PropertyEditorService>
    {
        public void SetUmbPropertyCollection(Model.PageModel model)
        {
            // Cleared first so that a repeated call rebuilds the tabs instead of appending
            // duplicates; EnsureTab then recreates tabs in the order their first field appears.
            model.Tabs.Clear();

            var memberExportEditorFieldProperties = GetMemberExportEditorFieldProperties(model);

            foreach (var prop in memberExportEditorFieldProperties)
            {  
                MemberExportEditorField memberExportEditorField = prop.GetCustomAttribute<MemberExportEditorField>();

                // A field the model rejects gets no FormProperty. SetProperties then finds no
                // match for it and leaves its value unchanged.
                if (model.RenderField(memberExportEditorField.Alias)) {
                    var formProperty = new FormProperty {
                        Alias = memberExportEditorField.Alias,
                        Description = memberExportEditorField.DescriptionKey,
                        Label = memberExportEditorField.NameKey,
                        Editor = memberExportEditorField.PropertyEditorAlias,
                        Value = prop.GetValue(model),
                        View = memberExportEditorField.View,
                        HideLabel = memberExportEditorField.HideLabel
                    };
                    
                    // The plugin's own editors get a fixed view that overrides any View from the
                    // attribute. The five aliases differ, so at most one of these checks applies.
                    if (memberExportEditorField.PropertyEditorAlias.Equals(Constants.UIFields.CriteriaFilterField))
                    {
                        formProperty.View = "/app_plugins/memberexport/fields/queryfilter.html";
                    }

                    if (memberExportEditorField.PropertyEditorAlias.Equals(Constants.UIFields.OrderByField))
                    {
                        formProperty.View = "/app_plugins/memberexport/fields/orderby.html";
                    }

                    if (memberExportEditorField.PropertyEditorAlias.Equals(Constants.UIFields.MemberExportDropDownField))
                    {
                        formProperty.View = "/app_plugins/memberexport/fields/dropdownselector.html";
                    }
                    if (memberExportEditorField.PropertyEditorAlias.Equals(Constants.UIFields.MemberExportCheckBoxField))
                    {
                        formProperty.View = "/app_plugins/memberexport/fields/checkboxlist.html";
                    }
                    if (memberExportEditorField.PropertyEditorAlias.Equals(Constants.UIFields.MemberExportBooleanCheckBoxField))
                    {
                        formProperty.View = "/app_plugins/memberexport/fields/booleancheckbox.html";
                    }

                    // The converter turns the stored value into its client form; for example,
                    // IntegerValueConverter gives 5 -> "5". A type that does not implement
                    // IFieldValueConverter throws here instead of failing at the cast.
                    if (memberExportEditorField.FieldValueConverter != null)
                    {
                        if (!typeof(IFieldValueConverter).IsAssignableFrom(memberExportEditorField.FieldValueConverter))
                        {
                            throw new InvalidFieldValueConverterClassException(memberExportEditorField.FieldValueConverter);
                        }
                        IFieldValueConverter converter = (IFieldValueConverter)Activator.CreateInstance(memberExportEditorField.FieldValueConverter);
                        formProperty.Value = converter.ToUIValue(formProperty.Value);
                    }

                    // The lookup runs for every field, including plugin aliases; the null checks
                    // below cover aliases the resolver does not return an editor for.
                    Umbraco.Core.PropertyEditors.PropertyEditor propertyEditor = Umbraco.Core.PropertyEditors.PropertyEditorResolver.Current.GetByAlias(memberExportEditorField.PropertyEditorAlias);

                    // The editor's default view only fills an empty view, so an attribute view or
                    // one of the plugin views set above takes precedence.
                    if (propertyEditor != null && string.IsNullOrEmpty(formProperty.View) && propertyEditor.ValueEditor != null)
                    {
                        formProperty.View = propertyEditor.ValueEditor.View;
                    }

                    // A configuration class takes precedence over the editor's default prevalues.
                    // Its entries are added one by one into a new dictionary owned by this
                    // FormProperty.
                    if (memberExportEditorField.FieldConfiguration != null)
                    {
                        if (!typeof(IFieldConfiguration).IsAssignableFrom(memberExportEditorField.FieldConfiguration))
                        {
                            throw new InvalidConfigClassException(memberExportEditorField.FieldConfiguration);
                        }
                        IFieldConfiguration config = (IFieldConfiguration)Activator.CreateInstance(memberExportEditorField.FieldConfiguration);
                        formProperty.Config = new ConcurrentDictionary<string, object>();
                        foreach (var keyValuePair in config.GetConfig())
                        {
                            formProperty.Config.Add(keyValuePair);
                        }
                    } else if (propertyEditor?.ValueEditor != null && propertyEditor.DefaultPreValues != null) {
                        // Here Config is the editor's own DefaultPreValues object, assigned
                        // directly rather than rebuilt.
                        formProperty.Config = propertyEditor.DefaultPreValues;
                    }
                    // A blank tab alias goes to the default tab. Within a tab, properties keep the
                    // order in which they were enumerated.
                    model.EnsureTab(memberExportEditorField.TabAlias, memberExportEditorField.TabKey)
                        .Properties.Add(formProperty);
                }
            }
        }

        /// <summary>
        /// Reads posted values back. It expects Tabs to hold the posted FormProperty list and looks
        /// each field up by alias across all tabs.
        /// </summary>
        public void SetProperties(Model.PageModel model)
        {
            var memberExportEditorFieldProperties = GetMemberExportEditorFieldProperties(model);

            foreach (PropertyInfo prop in memberExportEditorFieldProperties)
            {
                MemberExportEditorField memberExportEditorField = prop.GetCustomAttribute<MemberExportEditorField>();
                string propAlias = memberExportEditorField.Alias;
                if (memberExportEditorField.FieldValueConverter != null)
                {
                    if (!typeof(IFieldValueConverter).IsAssignableFrom(memberExportEditorField.FieldValueConverter))
                    {
                        throw new InvalidFieldValueConverterClassException(memberExportEditorField.FieldValueConverter);
                    }
                    IFieldValueConverter converter = (IFieldValueConverter) Activator.CreateInstance(memberExportEditorField.FieldValueConverter);
                    // The converter receives the posted value as plain JSON data, and its result
                    // is assigned directly, so it must return a value assignable to the property's
                    // type.
                    prop.SetDynamicPropertyValue(model.GetAllProperties().FirstOrDefault(p => p.Alias.Equals(propAlias)), model, converter);
                }
                else
                {
                    prop.SetDynamicPropertyValue(model.GetAllProperties().FirstOrDefault(p => p.Alias.Equals(propAlias)), model);
                }
            }
        }

        /// <summary>
        /// A lazy iterator: reflection runs each time the result is enumerated, and properties
        /// without the attribute are skipped.
        /// </summary>
        private IEnumerable<PropertyInfo> GetMemberExportEditorFieldProperties(Model.PageModel model)
        {
            var modelProperties = model.GetType().GetPublicProperties();
            foreach (PropertyInfo prop in modelProperties)
            {
                if (prop.GetCustomAttribute<MemberExportEditorField>() != null)
                {
                    yield return prop;
                }
            }
        }
    }
}
