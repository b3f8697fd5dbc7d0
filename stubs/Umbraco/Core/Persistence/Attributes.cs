// Stand-in for the host CMS (Umbraco): the attributes that describe a table on a DTO class, read
// by DatabaseSchemaHelper.CreateTable.
using System;

namespace Umbraco.Core.Persistence
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableNameAttribute : Attribute
    {
        public TableNameAttribute(string tableName)
        {
            Value = tableName;
        }

        public string Value { get; }
    }

    // Only properties with a Column attribute are columns.
    [AttributeUsage(AttributeTargets.Class)]
    public class ExplicitColumnsAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PrimaryKeyAttribute : Attribute
    {
        public PrimaryKeyAttribute(string primaryKey)
        {
            Value = primaryKey;
        }

        public string Value { get; }

        public bool autoIncrement { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        public ColumnAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace Umbraco.Core.Persistence.DatabaseAnnotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyColumnAttribute : Attribute
    {
        /// <summary>
        /// This defaults to false here, so CreateTable writes a plain PRIMARY KEY unless
        /// AutoIncrement = true is set; Umbraco's attribute defaults it to true.
        /// </summary>
        public bool AutoIncrement { get; set; }
    }

    public enum SpecialDbTypes
    {
        NTEXT
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SpecialDbTypeAttribute : Attribute
    {
        public SpecialDbTypeAttribute(SpecialDbTypes databaseType)
        {
            DatabaseType = databaseType;
        }

        public SpecialDbTypes DatabaseType { get; }
    }
}
