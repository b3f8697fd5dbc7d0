// Stand-in for the host CMS (Umbraco): the services the plug-in calls, reading the site's
// database (tables in Core/Persistence/HostSchema.cs, object types in Core/Constants.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Umbraco.Core.Models;
using Umbraco.Core.Models.Entities;
using Umbraco.Core.Persistence;

namespace Umbraco.Core.Services
{
    public class ServiceContext
    {
        internal ServiceContext(UmbracoDatabase database, ILocalizedTextService textService)
        {
            MemberTypeService = new MemberTypeService(database);
            MemberGroupService = new MemberGroupService(database);
            DataTypeService = new DataTypeService(database);
            EntityService = new EntityService(database);
            KeyValueService = new KeyValueService(database);
            TextService = textService;
        }

        public IMemberTypeService MemberTypeService { get; }

        public IMemberGroupService MemberGroupService { get; }

        public IDataTypeService DataTypeService { get; }

        public IEntityService EntityService { get; }

        public IKeyValueService KeyValueService { get; }

        public ILocalizedTextService TextService { get; }
    }

    public interface IMemberTypeService
    {
        // Null when no member type has this alias.
        IMemberType Get(string alias);

        IEnumerable<IMemberType> GetAll();
    }

    public interface IMemberGroupService
    {
        IEnumerable<IMemberGroup> GetAll();

        // Null when no member group has this name.
        IMemberGroup GetByName(string name);
    }

    public interface IDataTypeService
    {
        // Null when no data type has this node id.
        IDataTypeDefinition GetDataTypeDefinitionById(int id);
    }

    public interface IEntityService
    {
        // Null when no node has this key.
        ITreeEntity Get(Guid key);
    }

    public interface IKeyValueService
    {
        // Null when the key is not stored.
        string GetValue(string key);

        void SetValue(string key, string value);
    }

    public interface ILocalizedTextService
    {
        string Localize(string key, CultureInfo culture, IDictionary<string, string> tokens);
    }

    internal class MemberTypeService : IMemberTypeService
    {
        private const string SelectMemberTypes =
            @"SELECT n.[id] AS Id, t.[alias] AS Alias, n.[text] AS Name FROM [umbracoNode] n
              INNER JOIN [cmsContentType] t ON t.[nodeId] = n.[id] WHERE n.[nodeObjectType] = @0";

        private const string SelectPropertyTypes =
            @"SELECT [id] AS Id, [Alias], [Name], [dataTypeId] AS DataTypeDefinitionId FROM [cmsPropertyType]
              WHERE [contentTypeId] = @0 ORDER BY [sortOrder]";

        private readonly UmbracoDatabase _database;

        public MemberTypeService(UmbracoDatabase database)
        {
            _database = database;
        }

        public IMemberType Get(string alias)
        {
            // Each member type here gets only the property types stored on its own content type,
            // whereas Umbraco's CompositionPropertyTypes also holds those of the types it is
            // composed of.
            return WithPropertyTypes(_database.Fetch<MemberType>(SelectMemberTypes + " AND t.[alias] = @1", Constants.ObjectTypes.MemberType, alias)).FirstOrDefault();
        }

        public IEnumerable<IMemberType> GetAll()
        {
            return WithPropertyTypes(_database.Fetch<MemberType>(SelectMemberTypes, Constants.ObjectTypes.MemberType));
        }

        private List<MemberType> WithPropertyTypes(List<MemberType> memberTypes)
        {
            foreach (var memberType in memberTypes)
            {
                memberType.CompositionPropertyTypes = _database.Fetch<PropertyType>(SelectPropertyTypes, memberType.Id);
            }
            return memberTypes;
        }
    }

    internal class MemberGroupService : IMemberGroupService
    {
        private const string SelectMemberGroups = "SELECT [id] AS Id, [text] AS Name FROM [umbracoNode] WHERE [nodeObjectType] = @0";

        private readonly UmbracoDatabase _database;

        public MemberGroupService(UmbracoDatabase database)
        {
            _database = database;
        }

        public IEnumerable<IMemberGroup> GetAll()
        {
            return _database.Fetch<MemberGroup>(SelectMemberGroups, Constants.ObjectTypes.MemberGroup);
        }

        public IMemberGroup GetByName(string name)
        {
            return _database.Fetch<MemberGroup>(SelectMemberGroups + " AND [text] = @1", Constants.ObjectTypes.MemberGroup, name).FirstOrDefault();
        }
    }

    internal class DataTypeService : IDataTypeService
    {
        private readonly UmbracoDatabase _database;

        public DataTypeService(UmbracoDatabase database)
        {
            _database = database;
        }

        public IDataTypeDefinition GetDataTypeDefinitionById(int id)
        {
            // Only the property editor alias is read from the row, whereas Umbraco loads the whole
            // data type definition.
            return _database.Fetch<DataTypeDefinition>("SELECT [propertyEditorAlias] AS PropertyEditorAlias FROM [cmsDataType] WHERE [nodeId] = @0", id).FirstOrDefault();
        }
    }

    internal class EntityService : IEntityService
    {
        private readonly UmbracoDatabase _database;

        public EntityService(UmbracoDatabase database)
        {
            _database = database;
        }

        public ITreeEntity Get(Guid key)
        {
            // Only the node's name is read into the entity, whereas Umbraco fills its other
            // members as well.
            return _database.Fetch<TreeEntity>("SELECT [text] AS Name FROM [umbracoNode] WHERE [uniqueId] = @0", key).FirstOrDefault();
        }
    }

    internal class KeyValueService : IKeyValueService
    {
        private readonly UmbracoDatabase _database;

        public KeyValueService(UmbracoDatabase database)
        {
            _database = database;
        }

        public string GetValue(string key)
        {
            return _database.ExecuteScalar<string>("SELECT [value] FROM [umbracoKeyValue] WHERE [key] = @0", key);
        }

        public void SetValue(string key, string value)
        {
            if (_database.Execute("UPDATE [umbracoKeyValue] SET [value] = @1, [updated] = @2 WHERE [key] = @0", key, value, DateTime.Now) == 0)
            {
                _database.Execute("INSERT INTO [umbracoKeyValue] ([key], [value], [updated]) VALUES (@0, @1, @2)", key, value, DateTime.Now);
            }
        }
    }
}
