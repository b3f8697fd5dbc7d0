/*
 * Fills a CheckBoxItemsModel's ListItems from strings and marks selections and column numbers.
 * Options replace the existing list rather than being appended, and each string becomes both name
 * and value. Selecting never clears an earlier selection, so several items can be ticked at once.
 */
using System.Collections.Generic;
using System.Linq;
using MemberExport.UI.Model;
using MemberExport.UI.Model.Fields;

namespace MemberExport.UI.TypeExtensions
{
    public static class CheckBoxSelectorModelExtensions
    {
        public static void AddOptionsAndSelectFirst(this CheckBoxItemsModel field, IEnumerable<string> items)
        {
            AddOptions(field, items);
            // Runs after AddOptions so that index 0 is the first new item; an empty list selects
            // nothing.
            SelectFirst(field);
        }

        public static void AddOptions(this CheckBoxItemsModel field, IEnumerable<string> items)
        {
            field.ListItems.Clear();
            foreach (var item in items)
            {
                field.ListItems.Add(new ListItem
                {
                    Name = item,
                    Value = item
                });
            }
        }
        
        public static void SelectAll(this CheckBoxItemsModel field)
        {
            foreach (var fieldListItem in field.ListItems)
            {
                fieldListItem.Selected = true;
            }
        }
        
        public static void SelectFirst(this CheckBoxItemsModel field)
        {
            field.SelectItem(0);
        }

        /// <summary>
        /// An index past the end is clamped to the last item: with 3 items, nr 5 selects index 2.
        /// An empty list or a negative nr returns without changing anything.
        /// </summary>
        public static void SelectItem(this CheckBoxItemsModel field, int nr)
        {
            if (field.ListItems.Count <= nr)
                nr = field.ListItems.Count - 1;
            if (nr < 0)
                return;

            field.ListItems[nr].Selected = true;
        }

        /// <summary>
        /// Returns the first ticked item in list order, or null when none is ticked.
        /// </summary>
        public static ListItem GetSelectedItem(this CheckBoxItemsModel fields)
        {
            return fields.ListItems.FirstOrDefault(field => field.Selected);
        }

        /// <summary>
        /// Items fill columns in order, part + 1 per column. With 7 items and 3 columns, part is 2,
        /// giving columns 1,1,1,2,2,2,3. columns of zero throws DivideByZeroException.
        /// </summary>
        public static void SetColumns(this CheckBoxItemsModel fields, int columns)
        {
            int i = 0;
            int column = 1;
            if (fields.ListItems.Count > 0)
            {
                // Never uses more than the requested number of columns, and sometimes fewer: 6
                // items in 3 columns give part 2 and 1,1,1,2,2,2. With fewer items than columns,
                // part is 0, so each item gets its own column.
                var part = fields.ListItems.Count / columns;
                foreach (var listItem in fields.ListItems)
                {
                    listItem.Column = column;
                    i++;
                    if (i > part)
                    {
                        i = 0;
                        column++;
                    }
                }
            }
        }
    }
}
