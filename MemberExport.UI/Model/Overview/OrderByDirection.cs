/*
 * Sort direction for overviews; Asc is the default value (zero).
 */
using Newtonsoft.Json;

namespace MemberExport.UI.Model.Overview
{
    public enum OrderByDirection
    {
        Asc,
        Desc
    }
}
