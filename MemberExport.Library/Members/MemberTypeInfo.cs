using System.Collections.Generic;
using System.Linq;
using MemberExport.Core.Helpers;
using MemberExport.DAL.Model;
using MemberExport.Library.Types;
using Umbraco.Core.Models;

namespace MemberExport.Library.Members
{
    /// <summary>
    /// Holds one member type and its field list, both loaded once in the constructor.
    /// </summary>
    public class MemberTypeInfo
    {
        private IMemberType _memberType;
        private List<MemberField> _memberFields;

        /// <summary>
        /// The member type and fields come from the same alias, so the two stay in step.
        /// </summary>
        public MemberTypeInfo(string memberTypeAlias)
        {
            MemberType = ContextHelper.Services.MemberTypeService.Get(memberTypeAlias);
            Fields = MemberLogic.GetMemberFields(memberTypeAlias);
        }

        /// <summary>
        /// Returns null when no field has this alias; only the first match is returned if aliases
        /// repeat.
        /// </summary>
        public MemberField GetByAlias(string alias)
        {
            return Fields.FirstOrDefault(x => x.Alias == alias);
        }

        /// <summary>
        /// Gets or sets the member type for this member type info.
        /// </summary>
        /// <value>
        /// The member type.
        /// </value>
        private IMemberType MemberType
        {
            get
            {
                return this._memberType;
            }
            set
            {
                this._memberType = value;
            }
        }

        /// <summary>
        /// Gets or sets the fields for this member type info.
        /// </summary>
        /// <value>
        /// The fields.
        /// </value>
        public List<MemberField> Fields
        {
            get
            {
                return this._memberFields;
            }
            set
            {
                this._memberFields = value;
            }
        }
    }
}
