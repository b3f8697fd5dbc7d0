// Stand-in for the host CMS (Umbraco): the models the plug-in reads (member types with their
// property types, member groups, data types, prevalues, tree entities), filled from the site's
// database by the services (Core/Services).
using System.Collections.Generic;

namespace Umbraco.Core.Models
{
    public interface IMemberType
    {
        int Id { get; }

        string Alias { get; }

        string Name { get; }

        IEnumerable<PropertyType> CompositionPropertyTypes { get; }
    }

    public class PropertyType
    {
        public int Id { get; set; }

        public string Alias { get; set; }

        public string Name { get; set; }

        public int DataTypeDefinitionId { get; set; }
    }

    public interface IMemberGroup
    {
        int Id { get; }

        string Name { get; }
    }

    public interface IDataTypeDefinition
    {
        string PropertyEditorAlias { get; }
    }

    public class PreValue
    {
        public string Value { get; set; }

        public int SortOrder { get; set; }
    }

    internal class MemberType : IMemberType
    {
        public int Id { get; set; }

        public string Alias { get; set; }

        public string Name { get; set; }

        public IEnumerable<PropertyType> CompositionPropertyTypes { get; set; }
    }

    internal class MemberGroup : IMemberGroup
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }

    internal class DataTypeDefinition : IDataTypeDefinition
    {
        public string PropertyEditorAlias { get; set; }
    }
}

namespace Umbraco.Core.Models.Entities
{
    public interface ITreeEntity
    {
        string Name { get; }
    }

    internal class TreeEntity : ITreeEntity
    {
        public string Name { get; set; }
    }
}
