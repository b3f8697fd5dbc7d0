/*
 * Lists the five value kinds an export field can be tagged with.
 */
using System;

namespace MemberExport.Library.Model { 
    public enum ExportFieldType {
        String,
        Int, 
        Datetime,
        Boolean,
        Unknown
    }
}
