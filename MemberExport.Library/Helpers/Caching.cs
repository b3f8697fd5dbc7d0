/*
 * Thin wrappers over the process-wide MemoryCache.Default: a typed getter, setters that keep an
 * entry forever, until a file changes or for some minutes, and removal.
 */
using System;
using System.Runtime.Caching;

namespace MemberExport.Library.Helpers
{
    /// <summary>
    /// The application's cache, shared by all requests.
    /// </summary>
    public static class Caching
    {
        public static T GetFromCache<T>(string key)
        {
            // A missing key or a value of another type gives default(T), e.g. 0 for int, so a
            // cached 0 and a miss look the same.
            return MemoryCache.Default.Get(key) is T value ? value : default(T);
        }

        public static void AddToCache(object value, string key)
        {
            MemoryCache.Default.Set(key, value, ObjectCache.InfiniteAbsoluteExpiration);
        }

        /// <summary>
        /// The entry lasts until the file changes.
        /// </summary>
        public static void AddToCache(object value, string key, string file)
        {
            var policy = new CacheItemPolicy();
            // The file goes through PluginMapper, so a "~/" path is watched both when hosted and
            // when not.
            policy.ChangeMonitors.Add(new HostFileChangeMonitor(new[] { PluginMapper.MapPath(file) }));
            MemoryCache.Default.Set(key, value, policy);
        }

        public static void AddToCache(object value, string key, int minutes)
        {
            MemoryCache.Default.Set(key, value, DateTimeOffset.UtcNow.AddMinutes(minutes));
        }

        public static void RemoveFromCache(string key)
        {
            MemoryCache.Default.Remove(key);
        }
    }
}
