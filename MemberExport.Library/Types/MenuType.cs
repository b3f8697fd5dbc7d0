/*
 * Plain holder for a menu entry: a Guid id, a display name and an icon. It has no JSON attributes,
 * so a serializer uses the property names as they stand.
 */
using System;

namespace MemberExport.Library.Types
{
    public class MenuType
    {
        private Guid _ID;
        private string _MenuName;
        private string _Icon;

        public MenuType()
        {

        }

        public Guid ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public string MenuName
        {
            get { return _MenuName; }
            set { _MenuName = value; }
        }

        public string Icon
        {
            get { return _Icon; }
            set { _Icon = value; }
        }
    }
}
