namespace MemberExport.Library
{
    public class Constants
    {
        public class MemberProperties
        {
            public const string MEMBERNAMEALIAS = "__memberName";

            public const string MEMBERCREATEDBYALIAS = "__memberCreatedBy";

            public const string MEMBERCREATEDALIAS = "__memberCreated";

            public const string MEMBERID = "__memberId";

            public const string MEMBERLOGIN = "__memberLogin";

            public const string MEMBERPASSWORD = "__memberPassword";

            public const string MEMBEREMAIL = "__memberEmail";

            public const string MEMBERTYPE = "__memberType";

            public const string MEMBERGROUPS = "__memberGroups"; 

            /// <summary>
            /// Fixed identifier, unlike the alias constants above, which all share the
            /// double-underscore prefix.
            /// </summary>
            public const string MemberGroupFieldGuid = "2d4c2d8e-1169-43b2-850c-4fe963e00017";
        }
    }
}
