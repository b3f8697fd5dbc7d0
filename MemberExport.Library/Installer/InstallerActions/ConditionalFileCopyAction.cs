/*
 * Copies a source file to a target when the target is missing or Overwrite is set, creating the
 * target folder first. It then deletes the source. Paths starting with "~/" or "/" are mapped to
 * disk when assigned. Errors are logged, not thrown.
 */
using System;
using System.IO;
using MemberExport.Library.Helpers;

namespace MemberExport.Library.Installer.InstallerActions
{
    public class ConditionalFileCopyAction
    {
        private string _target;
        private string _source;
        private bool _overwrite;

        public ConditionalFileCopyAction()
        {

        }

        public void Execute()
        {
            try
            {
                if (File.Exists(Source))
                {
                    if (!File.Exists(Target) || Overwrite)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(Target));
                        // The overwrite flag matters only when the target exists, and then only if
                        // Overwrite is true.
                        File.Copy(Source, Target, Overwrite);
                    }
                }
                // The source is deleted even when no copy was made. For example, an existing
                // target with Overwrite false keeps the old target and still removes the source.
                File.Delete(Source);
            }
            catch (Exception ex)
            {
                global::Umbraco.Core.Logging.LogHelper.Error<ConditionalFileCopyAction>("Failed copying file", ex);
            }
        }

        public string Source
        {
            get { return _source; }
            set
            {
                // Resolve the path
                if (value.StartsWith("~/") || value.StartsWith("/"))
                    value = IO.MapPath(value);
                _source = value;
            }
        }

        public string Target
        {
            get { return _target; }
            set
            {
                // Resolve the path
                if (value.StartsWith("~/") || value.StartsWith("/"))
                    value = IO.MapPath(value);
                _target = value;
            }
        }

        public bool Overwrite
        {
            get { return _overwrite; }
            set { _overwrite = value; }
        }
    }
}
