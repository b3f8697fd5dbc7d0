// Stand-in for the host CMS (Umbraco): the node object types of this stand-in, the values of
// umbracoNode.nodeObjectType. They are this stand-in's own, except Member, which is the one the
// plug-in's member query names. The services bind Guids as lower-case text ("D" form, see the
// SQL CE stand-in), so rows hold them so; for example, with sqlite3 on App_Data/Umbraco.sdf:
//   INSERT INTO umbracoNode (uniqueId, parentId, nodeObjectType, text)
//   VALUES ('6f1c1a52-4c2e-4b8e-9a51-0c6f2f0e7d11', -1, 'b8a11954-4d7f-42cd-b7a0-2ecf04a641a8', 'Subscribers');
// adds a member group. The tables are described in Core/Persistence/HostSchema.cs.
using System;

namespace Umbraco.Core
{
    public static class Constants
    {
        public static class ObjectTypes
        {
            public static readonly Guid Member = new Guid("4b5de4ea-6d05-4440-b2a1-8d9aa8a6758a");
            public static readonly Guid MemberType = new Guid("a238b254-0443-4ca5-8c9d-fd96007a5124");
            public static readonly Guid MemberGroup = new Guid("b8a11954-4d7f-42cd-b7a0-2ecf04a641a8");
            public static readonly Guid DataType = new Guid("cc2ff848-82a8-4cab-97d2-4d8a3b51bd2d");
        }
    }
}
