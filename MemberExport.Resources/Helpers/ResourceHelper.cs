/*
 * Shares one object that looks up strings by key from the Resources class, building its resource
 * manager only on first use.
 */
using System.Text;
using System.Resources;
using MemberExport.Resources.Properties;

namespace MemberExport.Resources.Helpers
{
    public class ResourceHelper
    {
        private ResourceManager _resourceManager = null;

        /// <summary>
        /// Built on the first lookup and reused for every later one.
        /// </summary>
        private ResourceManager ResourceManager
        {
            get
            {
                if (_resourceManager == null)
                {
                    _resourceManager = new ResourceManager(typeof(MemberExport.Resources.Properties.Resources));
                }
                return _resourceManager;
            }
        }

        private static ResourceHelper _current = null;
        /// <summary>
        /// Created on first read, then the same instance is returned.
        /// </summary>
        public static ResourceHelper Current
        {
            get
            {
                if (_current == null)
                {
                    _current = new ResourceHelper();
                }
                return _current;
            }
        }

        /// <summary>
        /// Uses the current UI culture; returns null when no entry matches the key.
        /// </summary>
        public string GetStringResource(string key)
        {
            return ResourceManager.GetString(key);
        }
    }
}
