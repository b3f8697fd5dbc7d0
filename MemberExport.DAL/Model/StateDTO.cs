/*
 * Persistence model for a saved export definition, mapped to the MemberExportState table with an
 * auto-increment Id key.
 */
using System;
using Umbraco.Core.Persistence;
using Umbraco.Core.Persistence.DatabaseAnnotations;

namespace MemberExport.DAL.Model
{
    [TableName("MemberExportState")]
    [ExplicitColumns]
    [PrimaryKey("Id", autoIncrement = true)]
    public class StateDTO
    {
        [Column("Id")]
        [PrimaryKeyColumn(AutoIncrement = true)]
        public int Id { get; set; }

        [Column("UniqueIdentifier")]
        public Guid UniqueIdentifier { get; set; }

        [Column("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Mapped to NTEXT, so the state text is not bound to a fixed column length.
        /// </summary>
        [Column("ExportState")]
        [SpecialDbType(SpecialDbTypes.NTEXT)]
        public string ExportState { get; set; }

        [Column("Icon")]
        public string Icon { get; set; }

    }
}
