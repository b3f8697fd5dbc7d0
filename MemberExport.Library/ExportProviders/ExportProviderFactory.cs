namespace MemberExport.Library.ExportProviders
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using MemberExport.Library.Helpers;

    public static class ExportProviderFactory
    {
        /// <summary>
        /// One instance of every export provider in the loaded assemblies, by name.
        /// </summary>
        public static List<ExportProviderBase> GetExportProviders()
        {
            return TypeFinder.FindClassesOfType<ExportProviderBase>(false)
                .Select(type => (ExportProviderBase)Activator.CreateInstance(type))
                .OrderBy(provider => provider.Name)
                .ToList();
        }
    }
}
