/*
 * Fills a DropDownSelectorModel's DropDownItems from strings or from a dictionary and records one
 * selection in SelectedItem. Options replace the existing list rather than being appended. A
 * string list uses each string as both name and value, while a dictionary maps each key to Name
 * and each value to Value. Selection stores a single Name, so selecting again overwrites the
 * earlier choice.
 */
using System.Collections.Generic;
using System.Linq;
using MemberExport.UI.Model;
using MemberExport.UI.Model.Fields;

namespace MemberExport.UI.TypeExtensions
{
    public static class DropDownSelectorModelExtensions
    {
        public static void AddOptionsAndSelectFirst(this DropDownSelectorModel field, IEnumerable<string> items)
        {
            AddOptions(field, items);
            SelectFirst(field);
        }

        public static void AddOptions(this DropDownSelectorModel field, IEnumerable<string> items)
        {
            field.DropDownItems.Clear();
            foreach (var item in items)
            {
                field.DropDownItems.Add(new NameValue
                {
                    Name = item,
                    Value = item
                });
            }
        }
        
        public static void AddOptionsAndSelectFirst(this DropDownSelectorModel field, Dictionary<string,string> items)
        {
            AddOptions(field, items);
            SelectFirst(field);
        }

        /// <summary>
        /// Items come in the dictionary's enumeration order, so index 0 in SelectFirst is whichever
        /// pair enumerates first.
        /// </summary>
        public static void AddOptions(this DropDownSelectorModel field, Dictionary<string,string> items)
        {
            field.DropDownItems.Clear();
            foreach (KeyValuePair<string, string> item in items)
            {
                field.DropDownItems.Add(new NameValue
                {
                    Name = item.Key,
                    Value = item.Value
                });
            }
        }

        public static void SelectFirst(this DropDownSelectorModel field)
        {
            field.SelectItem(0);
        }

        /// <summary>
        /// Uses the same clamping as the checkbox version: an index that is too high picks the last
        /// item, and an empty list or negative index leaves SelectedItem as it was.
        /// </summary>
        public static void SelectItem(this DropDownSelectorModel field, int nr)
        {
            if (field.DropDownItems.Count <= nr)
                nr = field.DropDownItems.Count - 1;
            if (nr < 0)
                return;

            // The Name is stored, not the Value; for dictionary options, that is the key.
            field.SelectedItem = field.DropDownItems[nr].Name;
        }
    }
}
