namespace MemberExport.UI.Model.Overview
{
    /// <summary>
    /// One row of an overview list; OverviewPageModel sorts rows by their properties.
    /// </summary>
    public interface IOverviewRow
    {
    }
}
