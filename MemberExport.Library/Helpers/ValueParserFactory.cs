/*
 * Turns raw member property values into export values through pluggable parsers. On first use it
 * finds every concrete IValueParser class among the loaded assemblies, creates one instance of
 * each, and adds one entry per ValueParserAttribute, carrying an editor alias and a priority.
 * Parse runs the entries whose alias matches the field's property editor in ascending priority.
 * Each parser receives the previous one's output until one sets Break. The entry list is static
 * and shared across instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MemberExport.Library.Exceptions;
using MemberExport.Library.Types;
using MemberExport.Library.ValueParsers;

namespace MemberExport.Library.Helpers
{
    [Serializable]
    public class ValueParserFactory
    {
        /// <summary>
        /// Store all ValueParserInfo
        /// </summary>
        private static List<ValueParserInfo> _valueParsers;
        private static readonly object _lock = new object();

        public object Parse(object value, MemberField memberField)
        {
            // DBNull values are returned unchanged, without running any parser.
            if (value != DBNull.Value)
            {
                // Create the options
                var op = new FieldParserOptions();
                // OrderBy is stable, so parsers of equal priority run in discovery order.
                var parsers = GetValueParsers().Where(o => o.PropertyEditorAlias == memberField.PropertyEditorAlias).OrderBy(o => o.Priority);
                foreach (ValueParserInfo valueParser in parsers)
                {
                    // The output feeds the next parser; with priorities 1 and 2, the second parser
                    // sees the value the first one returned.
                    value = valueParser.ValueParser.Parse(memberField, value, op);
                    if (op.Break)
                        break;
                }
            }

            return value;
        }

        private static void InitValueParsers()
        {
            _valueParsers = new List<ValueParserInfo>();
            
            // False means only assemblies already loaded in the current domain are searched.
            List<Type> types = TypeFinder.FindClassesOfType<IValueParser>(false);
            foreach (Type type in types)
            {
                // Exclude the IValueParser
                if (type == typeof (IValueParser))
                    continue;

                // One instance serves every attribute on the class.
                IValueParser valueParser = Activator.CreateInstance(type) as IValueParser;
                object[] attrs = type.GetCustomAttributes(typeof (ValueParserAttribute), true);
                // A parser class without the attribute stops discovery with
                // AttributeMissingException.
                if (!attrs.Any())
                    throw new AttributeMissingException(type.Name);
                foreach (ValueParserAttribute attr in attrs.Select(o => o as ValueParserAttribute))
                {
                    var valueParserInfo = new ValueParserInfo();
                    valueParserInfo.SetParser(valueParser);
                    valueParserInfo.SetAlias(attr.PropertyEditorAlias);
                    valueParserInfo.Priority = (int) attr.Priority;

                    _valueParsers.Add(valueParserInfo);
                }
            }
        }

        private static List<ValueParserInfo> GetValueParsers()
        {
            // Lazy setup under a lock, so concurrent first calls wait for the one list to be built.
            lock (_lock)
            {
                // Only the first call builds the list; later calls return the existing one.
                if (_valueParsers == null)
                    InitValueParsers();
            }
            return _valueParsers;
        }
    }
}
