/*
 * Parses a dotted version string into major, minor and revision integers and compares such
 * versions. By default the string is the umbracoConfigurationStatus app setting. A segment "xxx"
 * in the second or third place counts as 0. A null or empty string leaves all three parts at 0,
 * which IsSpecified reports as not specified. Each comparison formats both sides as
 * "major.minor.revision" and compares them as System.Version values. Current builds one instance
 * from configuration and caches it in a static field.
 */
using System;
using System.Configuration;
using MemberExport.Library.Extensions;

namespace MemberExport.Library.Umbraco {

    public class UmbracoVersionInfo {

        private static UmbracoVersionInfo s_version;

        private int m_major;
        private int m_minor;
        private int m_revision;

        public int Major {
            get { return m_major; }
            private set { m_major = value; }
        }

        public int Minor {
            get { return m_minor; }
            private set { m_minor = value; }
        }
        public int Revision {
            get { return m_revision; }
            private set { m_revision = value; }
        }

        public UmbracoVersionInfo() :
            this(ConfigurationManager.AppSettings["umbracoConfigurationStatus"]) 
        {
        }

        public UmbracoVersionInfo(string version) {
            FromVersion(version);
        }

        /// <summary>
        /// Segments past the third are ignored, so "7.2.xxx.1" sets only Major, Minor and Revision,
        /// with "xxx" replaced by "0" before conversion.
        /// </summary>
        private void FromVersion(string version) {
            if (String.IsNullOrEmpty(version)) { return; }

            string[] values = version.Split('.');

            if (values.Length > 0) { this.Major = values[0].ToInt(); }
            if (values.Length > 1) { this.Minor = FixMinorVersion(values[1]).ToInt(); }
            if (values.Length > 2) { this.Revision = FixMinorVersion(values[2]).ToInt(); }
        }

        private string FixMinorVersion(string version) {
            // Only the exact lowercase text "xxx" is replaced; any other text is passed to ToInt
            // unchanged.
            if (!String.IsNullOrEmpty(version) && version.Equals("xxx")) {
                return "0";
            }
            return version;
        }

        /// <summary>
        /// Both sides go through ToString into System.Version, so the parts are compared in order:
        /// 7.1.0 against 7.0.5 gives true because the minor part decides before the revision.
        /// </summary>
        public bool IsGreaterOrEqual(UmbracoVersionInfo version) {
            Version v1 = new Version(this.ToString());
            Version v2 = new Version(version.ToString());
            return v1.CompareTo(v2) >= 0;
        }

        public bool IsSmallerOrEqual(UmbracoVersionInfo version) {
            Version v1 = new Version(this.ToString());
            Version v2 = new Version(version.ToString());
            return v1.CompareTo(v2) <= 0;
        }

        public bool IsGreater(UmbracoVersionInfo version) {
            Version v1 = new Version(this.ToString());
            Version v2 = new Version(version.ToString());
            return v1.CompareTo(v2) > 0;
        }

        /// <summary>
        /// A version of 0.0.0, including one built from a null or empty string, counts as not
        /// specified.
        /// </summary>
        public bool IsSpecified() {
            return (this.Major != 0 || this.Minor != 0 || this.Revision != 0);
        }

        public override string ToString() {
            return string.Format("{0}.{1}.{2}", this.Major, this.Minor, this.Revision);
        }

        /// <summary>
        /// Configuration is read once, on first access; later changes to the app setting do not
        /// reach the cached instance.
        /// </summary>
        public static UmbracoVersionInfo Current {
            get {
                if (s_version == null) { s_version = new UmbracoVersionInfo(); }
                return s_version;
            }
        }
    }

}
