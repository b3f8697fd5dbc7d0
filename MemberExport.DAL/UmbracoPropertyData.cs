/*
 * Lists the property types of a member type as UmbracoPropertyInfo records, finding the type by
 * name through the member type service.
 */
using System.Collections.Generic;
using Umbraco.Core.Models;
using MemberExport.Core.Helpers;

namespace MemberExport.DAL
{
    public static class UmbracoPropertyData
    {
        public static List<DAL.Model.UmbracoPropertyInfo> GenericProperties(string memberTypeName)
        {
            var props = new List<DAL.Model.UmbracoPropertyInfo>();
            var m = ContextHelper.Services.MemberTypeService.Get(memberTypeName);

            // An unknown member type name yields an empty list rather than null.
            if (m != null)
            {
                // CompositionPropertyTypes includes properties inherited from compositions, not
                // just those defined directly on the type.
                foreach (var p in m.CompositionPropertyTypes)
                {
                    props.Add(new DAL.Model.UmbracoPropertyInfo()
                    {
                        Id = p.Id,
                        Alias = p.Alias,
                        DataTypeDefinitionId = p.DataTypeDefinitionId,
                        Name = p.Name
                    });
                }
            }

            return props;
        }
    }
}
