// Stand-in for the host CMS (Umbraco): the newer API's static access to the data editors.
using System.Collections.Generic;
using Umbraco.Core.PropertyEditors;

namespace Umbraco.Web.Composing
{
    public static class Current
    {
        public static IEnumerable<IDataEditor> DataEditors => PropertyEditorResolver.Current.PropertyEditors;
    }
}
