/*
 * Resolves a T from Umbraco's current composition factory, falling back to default(T) when the
 * result is null or not a T.
 */
namespace MemberExport.Core.Helpers
{
    public static class LightInjectHelper
    {
        public static T GetInstance<T>()
        {
            object services = global::Umbraco.Core.Composing.Current.Factory.GetInstance(typeof(T));
            if (services != null && services is T)
            {
                return (T)services;
            }
            return default(T);
        }
    }
}
