/*
 * Checks that ValueParserFactory.Parse turns a member field's stored value into text, using the
 * parsers registered for the field's PropertyEditorAlias. The list editor test inserts prevalue
 * rows for a new data type node and passes that node's id as DatatypeNodeId, while the picker test
 * looks up seeded node ids by name. The three test parsers at the end share one alias with
 * different priorities, so the factory's ordering and its Break option show up in the result
 * string. Each Parse call builds a fresh factory and MemberField.
 */
using System;
using System.Linq;
using MemberExport.Library.Helpers;
using MemberExport.Library.Types;
using MemberExport.Library.ValueParsers;
using Umbraco.Core;
using Xunit;

namespace MemberExport.Tests
{
    /// <summary>
    /// Stored values turned into text by the parsers registered for the field's property editor.
    /// </summary>
    public class ValueParserTests
    {
        [Fact]
        public void List_editors_give_the_texts_of_their_data_types_prevalues()
        {
            TestSite.Boot();
            // The new node's id serves as the data type whose prevalues the list parsers look up.
            var colours = TestSite.AddNode(Constants.ObjectTypes.DataType, "Colours");
            // Each colour is inserted and the highest prevalue id read straight after, giving its
            // key; ToArray makes the inserts run now, in order, instead of lazily later.
            var keys = new[] { "Red", "Green", "Blue" }.Select(colour =>
            {
                TestSite.Database.Execute("INSERT INTO umbracoDataTypePreValues (datatypenodeid, value) VALUES (@0, @1)", colours, colour);
                return TestSite.Database.ExecuteScalar<long>("SELECT MAX(id) FROM umbracoDataTypePreValues");
            }).ToArray();
            // Keys with no prevalue are dropped from a list.
            var stored = $"{keys[2]},{keys[0]},999";
            // Stored "{Blue key},{Red key},999" gives "Blue,Red": keys resolve in stored order and
            // 999, having no prevalue, is dropped.
            Assert.Equal("Blue,Red", Parse("Umbraco.CheckBoxList", stored, colours));
            Assert.Equal("Blue,Red", Parse("Umbraco.DropDownMultiple", stored, colours));
            // A single key, as the member query reads it from an integer column.
            Assert.Equal("Green", Parse("Umbraco.DropDown", keys[1], colours));
            Assert.Equal("Green", Parse("Umbraco.RadioButtonList", keys[1], colours));
            // A single key with no prevalue comes back unchanged as the long 999, not as text.
            Assert.Equal(999L, Parse("Umbraco.DropDown", 999L, colours));
        }

        [Fact]
        public void Node_pickers_give_the_names_of_the_picked_nodes()
        {
            TestSite.Boot();
            // The nodes named 'Premium' and 'Basic' are expected to exist in the booted site's
            // database.
            var premium = TestSite.Database.ExecuteScalar<int>("SELECT id FROM umbracoNode WHERE text = 'Premium'");
            var basic = TestSite.Database.ExecuteScalar<int>("SELECT id FROM umbracoNode WHERE text = 'Basic'");
            // Editor alias given as a Guid string; its stored value may be comma-separated ids or
            // an XMLList of nodeId elements.
            const string mntp = "c2d6894b-e788-4425-bcf2-308568e3d38b";
            Assert.Equal("Basic,Premium", Parse(mntp, $"{basic},{premium}"));
            // Names follow the stored order, not the node ids: Premium comes first here.
            Assert.Equal("Premium,Basic", Parse(mntp, $"<XMLList><nodeId>{premium}</nodeId><nodeId>{basic}</nodeId></XMLList>"));
            // An id with no node, and text that is no id, stay as they are, each after a comma.
            Assert.Equal("Basic,999", Parse(mntp, $"{basic},999"));
            Assert.Equal("Basic,x", Parse(mntp, $"<XMLList><nodeId>{basic}</nodeId><nodeId>x</nodeId></XMLList>"));
            // A second Guid alias whose stored XML lists ids in id elements under xml.
            Assert.Equal("Premium,Basic", Parse("7e062c13-7c41-4ad9-b389-41d88aeef87c", $"<xml><id>{premium}</id><id>{basic}</id></xml>"));
            // A third Guid alias, here holding a single id.
            Assert.Equal("Basic", Parse("cdbf0b5d-5cb2-445f-bc12-fcaaec07cf2c", $"{basic}"));
        }

        [Fact]
        public void The_parsers_of_an_editor_run_in_priority_order_until_one_breaks()
        {
            // Trace: the High parser runs first giving "x,high", then the one with no Priority
            // appends ",medium" and sets Break, so Low never runs.
            Assert.Equal("x,high,medium", Parse("Test.Priority", "x"));
            // DBNull comes back unchanged, so none of the parsers' suffixes was applied to it.
            Assert.Equal(DBNull.Value, Parse("Test.Priority", DBNull.Value));
        }

        /// <summary>
        /// dataType defaults to 0 for editors whose parsers read no prevalues.
        /// </summary>
        private static object Parse(string propertyEditorAlias, object value, int dataType = 0) =>
            new ValueParserFactory().Parse(value, new MemberField { PropertyEditorAlias = propertyEditorAlias, DatatypeNodeId = dataType });
    }

    // Parsers of one editor, declared out of their order.
    [ValueParser(PropertyEditorAlias = "Test.Priority", Priority = ValueParserPrio.Low)]
    public class LowPriorityTestParser : IValueParser
    {
        /// <summary>
        /// Would append ",low", but the break set by the medium parser stops the factory before it
        /// is reached.
        /// </summary>
        public object Parse(MemberField field, object value, FieldParserOptions options) => value + ",low";
    }

    [ValueParser(PropertyEditorAlias = "Test.Priority", Priority = ValueParserPrio.High)]
    public class HighPriorityTestParser : IValueParser
    {
        public object Parse(MemberField field, object value, FieldParserOptions options) => value + ",high";
    }

    [ValueParser(PropertyEditorAlias = "Test.Priority")]
    public class MediumPriorityTestParser : IValueParser
    {
        public object Parse(MemberField field, object value, FieldParserOptions options)
        {
            // Setting Break on the shared options stops the factory from calling later parsers;
            // this parser's own return value is still kept.
            options.Break = true;
            return value + ",medium";
        }
    }
}
