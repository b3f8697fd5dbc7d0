// Stand-in for the host CMS (Umbraco): the text service, reading
// <site>/App_Plugins/*/Lang/<culture>.xml (<language><area alias="a"><key alias="k">text</key>
// </area></language>). "a/k" looks in area a, "k" in any area; aliases match in any letter case.
// A culture without a file, or the invariant culture, falls back to en-US; a key not found gives
// "[key]". The plug-in passes no tokens.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Umbraco.Core.Services
{
    internal class LocalizedTextService : ILocalizedTextService
    {
        private const string DefaultCulture = "en-US";
        private readonly string _siteRoot;
        private readonly ConcurrentDictionary<string, List<XElement>> _areas = new ConcurrentDictionary<string, List<XElement>>();

        public LocalizedTextService(string siteRoot)
        {
            _siteRoot = siteRoot;
        }

        public string Localize(string key, CultureInfo culture, IDictionary<string, string> tokens)
        {
            if (key == null)
            {
                return "[]";
            }
            var slash = key.IndexOf('/');
            var area = slash < 0 ? null : key.Substring(0, slash);
            var alias = slash < 0 ? key : key.Substring(slash + 1);
            var cultureName = culture == null || culture.Name == string.Empty ? DefaultCulture : culture.Name;
            var text = _areas.GetOrAdd(cultureName, LoadAreas)
                .Where(a => area == null || string.Equals((string)a.Attribute("alias"), area, StringComparison.OrdinalIgnoreCase))
                .SelectMany(a => a.Elements("key"))
                .FirstOrDefault(k => string.Equals((string)k.Attribute("alias"), alias, StringComparison.OrdinalIgnoreCase));
            return text != null ? text.Value : "[" + key + "]";
        }

        private List<XElement> LoadAreas(string cultureName)
        {
            var files = LanguageFiles(cultureName);
            if (files.Count == 0)
            {
                files = LanguageFiles(DefaultCulture);
            }
            return files.SelectMany(f => XDocument.Load(f).Root.Elements("area")).ToList();
        }

        private List<string> LanguageFiles(string cultureName)
        {
            var plugins = Path.Combine(_siteRoot, "App_Plugins");
            if (!Directory.Exists(plugins))
            {
                return new List<string>();
            }
            return Directory.GetDirectories(plugins)
                .Select(d => Path.Combine(d, "Lang"))
                .Where(Directory.Exists)
                .SelectMany(Directory.GetFiles)
                .Where(f => string.Equals(Path.GetFileName(f), cultureName + ".xml", StringComparison.OrdinalIgnoreCase))
                .ToList();
        }
    }
}
