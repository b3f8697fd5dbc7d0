/*
 * Calls LicenseInfo on a fresh site and checks that the JSON reports a trial licence error with
 * its localized message.
 */
using MemberExport.Controller;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MemberExport.Tests
{
    public class LicenseInfoTests
    {
        [Fact]
        public void LicenseInfo_answers_the_refused_trial_licence_with_the_localized_message()
        {
            TestSite.Boot(withMembers: false);
            var answer = TestSite.Client().GetAsync("MemberExport/MemberExportApi/LicenseInfo").Result;
            var json = JObject.Parse(answer.Content.ReadAsStringAsync().Result);
            // The whole answer is the failure message, so a failing run shows what came back.
            Assert.True(json.Value<bool>("licenseError"), json.ToString());
            Assert.True(json.Value<bool>("trialLicense"));
            Assert.Equal("Trial version: exports are limited to 200 members and setups cannot be saved", json.Value<string>("licenseMessage"));
        }
    }
}
