/*
 * JSON model for license status: an error flag, a trial flag and a message, serialized under
 * camel-case keys. Both flags default to false and the message to null, so a new instance reports
 * no error and no trial.
 */
using Newtonsoft.Json;

namespace MemberExport.Library.Model
{
    public class LicenseModel
    {
        private bool _LicenseError;
        private bool _TrialLicense;
        private string _LicenseMessage;

        public LicenseModel()
        {
        }

        [JsonProperty("licenseError")]
        public bool LicenseError
        {
            get { return _LicenseError; }
            set { _LicenseError = value; }
        }

        [JsonProperty("trialLicense")]
        public bool TrialLicense
        {
            get { return _TrialLicense; }
            set { _TrialLicense = value; }
        }

        [JsonProperty("licenseMessage")]
        public string LicenseMessage
        {
            get { return _LicenseMessage; }
            set { _LicenseMessage = value; }
        }
    }
}
