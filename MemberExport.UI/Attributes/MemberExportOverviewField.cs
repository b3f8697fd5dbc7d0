/*
 * Marks a model property as an overview column, with alias, header, sort permission and template.
 */
using System;

namespace MemberExport.UI.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class MemberExportOverviewField : Attribute
    {
        public string Alias { get; set; }
        public string Header { get; set; }
        public bool AllowSort { get; set; }
        public string Template { get; set; }
    }
}
