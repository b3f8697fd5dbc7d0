using MemberExport.Core;
using MemberExport.Core.Helpers;
using MemberExport.Library.Extensions;
using MemberExport.Library.Types;
using System;
using System.Linq;
using System.Web.Mvc;
using Umbraco.Core;
using Umbraco.Core.Models;
using Umbraco.Core.Models.Entities;
using Umbraco.Core.Services;

namespace MemberExport.Library.ValueParsers.CoreParsers
{
    [ValueParser(PropertyEditorAlias = "Umbraco.MultiNodeTreePicker")]
    public class MNTPV8UdiValueParser : IValueParser
    {
        public object Parse(MemberField memberfieldInfo, object value, FieldParserOptions fieldParserOptions)
        {
            var entities = DependencyResolver.Current.GetService<IEntityService>();

            // Each comma-separated UDI is parsed to a key; entries that parse to an empty Guid are
            // dropped before any lookup is made, and deleted nodes that the lookup misses after it.
            var names = value.AsString().ToDelimitedList(",")
               .Select(UdiHelper.ParseUdi)
               .Where(g => g != Guid.Empty)
               .Select(g => entities.Get(g))
               .Where(e => e != null);

            // The cast assumes every looked-up entity is a tree entity; the names are joined back
            // into a single CSV string in picker order.
            return names.Select(n => ((ITreeEntity)n).Name).ToList().ToCsv();
        }
    }
}
