/*
 * Provides helpers that let the member export code reach Umbraco even on web requests where
 * Umbraco has not set up a context. Before handing out an UmbracoHelper or the service context,
 * ContextHelper runs the shared EnsureUmbracoContext instance, which uses reflection to build an
 * UmbracoContext from the current HttpContext. Translation helpers localize keys with the calling
 * thread's UI culture and return the key itself when there is no request. Object extensions format
 * a value with a format string from CallerGuard and then parse the text. A lazily built Validator
 * instance is shared across threads.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Web;
using MemberExport.Core.Extensions;
using MemberExport.Core.Umbraco.RequestHandlers;
using MemberExport.Library.Umbraco;
using PackageGarden.Licensing;
using Umbraco.Core;
using Umbraco.Core.Logging;
using Umbraco.Core.Persistence;
using Umbraco.Core.Services;
using Umbraco.Web;

namespace MemberExport.Core.Extensions
{
    public static class LocalizedTextServiceExtensions
    {
        /// <summary>
        /// The result depends on the UI culture of the calling thread, and no replacement tokens
        /// are passed.
        /// </summary>
        public static string Localize(this ILocalizedTextService localizedTextService, string key)
        {
            return localizedTextService.Localize(key, Thread.CurrentThread.CurrentUICulture, (IDictionary<string, string>)null);
        }
    }
}

namespace MemberExport.Core.Helpers
{
    public static class ContextHelper
    {
        /// <summary>
        /// Shared by the DataBase and Services getters. It only serializes their bodies; each call
        /// still returns its own object.
        /// </summary>
        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Execute does nothing when HttpContext.Current is null, so outside a request this can
        /// return null.
        /// </summary>
        private static UmbracoContext GetUmbracoContext()
        {
            SingleTon<EnsureUmbracoContext>.Instance.Execute(HttpContext.Current);
            return UmbracoContext.Current;
        }

        /// <summary>
        /// A new helper is built on every read.
        /// </summary>
        public static UmbracoHelper UmbracoHelper
        {
            get
            {
                return new UmbracoHelper(GetUmbracoContext());
            }
        }

        /// <summary>
        /// Each read creates a new UmbracoDatabase from a CallerGuard string and the resolver's
        /// logger, so the caller owns that object.
        /// </summary>
        public static UmbracoDatabase DataBase
        {
            get
            {
                lock (SyncRoot)
                {
                    return new UmbracoDatabase(CallerGuard.GetString(-1234458680), LoggerResolver.Current.Logger);
                }
            }
        }

        public static ServiceContext Services
        {
            get
            {
                // If GetUmbracoContext returns null, reading Application throws a
                // NullReferenceException inside the lock.
                lock (SyncRoot)
                {
                    return GetUmbracoContext().Application.Services;
                }
            }
        }
    }

    public static class RouteHelper
    {
        public static string RenderAngularRoute(string viewLocation)
        {
            // Guid.Empty stands in for a route without an id.
            return RenderAngularRoute(viewLocation, Guid.Empty);
        }

        public static string RenderAngularRoute(string viewLocation, Guid id)
        {
            // viewLocation and id are passed as the first and second format arguments.
            return string.Format(CallerGuard.GetString(-1234458661), viewLocation, id);
        }
    }

    public static class TranslationHelper
    {
        public static string Localize(string key)
        {
            // Off a request, for example on a background thread, the key is returned unlocalized.
            if (HttpContext.Current != null)
            {
                return ContextHelper.Services.TextService.Localize(key);
            }
            return key;
        }
    }
}

namespace MemberExport.Core
{
    public static class ObjectExtensions
    {
        public static string AsString(this object o)
        {
            return string.Format(CallerGuard.GetString(-1234458634), o);
        }

        public static int ToInt(this object o)
        {
            int result;
            // TryParse leaves result at 0 on failure, so text such as "12a" yields 0.
            int.TryParse(string.Format(CallerGuard.GetString(-1234458634), o), out result);
            return result;
        }

        public static DateTime ToDate(this object o)
        {
            DateTime result;
            // On failure this yields DateTime.MinValue. Parsing follows the current thread's
            // culture.
            DateTime.TryParse(AsString(o), out result);
            return result;
        }

        public static bool ToBoolean(this object o, bool defaultValue)
        {
            bool result;
            // Only text that bool.TryParse accepts, such as "True" or "false" in any case, gives a
            // parsed value. "1" or "yes" returns defaultValue.
            return bool.TryParse(string.Format(CallerGuard.GetString(-1234458634), o), out result) ? result : defaultValue;
        }
    }

    public sealed class ProductLicense
    {
        private static Validator validator;
        private static readonly object SyncRoot = new object();

        public static Validator Instance
        {
            get
            {
                // Double-checked locking builds the Validator once, from four CallerGuard strings
                // and the number 3. Later reads skip the lock.
                if (validator == null)
                {
                    lock (SyncRoot)
                    {
                        if (validator == null)
                        {
                            validator = new Validator(CallerGuard.GetString(-1234458744), CallerGuard.GetString(-1234458961), CallerGuard.GetString(-1234459226), CallerGuard.GetString(-1234459324), 3);
                        }
                    }
                }
                return validator;
            }
        }
    }

    /// <summary>
    /// Each closed type, such as SingleTon&lt;EnsureUmbracoContext&gt;, has its own instance and
    /// padlock. T only needs a public parameterless constructor.
    /// </summary>
    public abstract class SingleTon<T> where T : new()
    {
        private static T instance;
        private static readonly object padlock = new object();

        protected SingleTon()
        {
        }

        static SingleTon()
        {
        }

        public static T Instance
        {
            get
            {
                // The null check is locked, so two threads reading at once get the same instance.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = Activator.CreateInstance<T>();
                    }
                }
                return instance;
            }
        }
    }
}

namespace MemberExport.Core.Umbraco.RequestHandlers
{
    public class EnsureUmbracoContext : SingleTon<EnsureUmbracoContext>, IPreRequestHandler
    {
        public EnsureUmbracoContext()
        {
        }

        public bool CanExecute
        {
            get
            {
                // Version(4, 11) has no build part, so 4.11.0 compares as greater and passes.
                // 4.10.x fails.
                Version minimumVersion = new Version(4, 11);
                return GetUmbracoVersion().CompareTo(minimumVersion) >= 0;
            }
        }

        protected virtual Version GetUmbracoVersion()
        {
            // Virtual, so a subclass can report a different version to CanExecute.
            return new Version(UmbracoVersionInfo.Current.Major, UmbracoVersionInfo.Current.Minor, UmbracoVersionInfo.Current.Revision);
        }

        public void Execute(HttpContext context)
        {
            if (context != null)
            {
                try
                {
                    // An existing context that already has an Application is left untouched.
                    if (UmbracoContext.Current == null || UmbracoContext.Current.Application == null)
                    {
                        Type contextType = typeof(UmbracoContext);
                        foreach (MethodInfo method in contextType.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        {
                            // The first static method with exactly two parameters, public or not,
                            // is invoked with the wrapped request and ApplicationContext.Current.
                            // The loop ends after that first call, whatever happens next.
                            if (method.GetParameters().Length == 2)
                            {
                                method.Invoke(null, new object[] { new HttpContextWrapper(context), ApplicationContext.Current });
                                UmbracoContext umbracoContext = UmbracoContext.Current;
                                // The loop stops here if no context was created or the context
                                // already has an Application.
                                if (umbracoContext == null || umbracoContext.Application != null)
                                {
                                    break;
                                }
                                // The property named by this CallerGuard string is set only when
                                // it exists and is writable.
                                PropertyInfo applicationProperty = contextType.GetProperty(CallerGuard.GetString(-1234459366));
                                if (applicationProperty == null || !applicationProperty.CanWrite)
                                {
                                    break;
                                }
                                applicationProperty.SetValue(umbracoContext, ApplicationContext.Current, null);
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures, including a mismatched Invoke, are logged and not rethrown.
                    // Callers then continue with whatever UmbracoContext.Current holds.
                    LogHelper.Error<EnsureUmbracoContext>("Failed creating the Umbraco context", ex);
                }
            }
        }
    }

    public interface IPreRequestHandler
    {
        bool CanExecute { get; }

        void Execute(HttpContext context);
    }
}
