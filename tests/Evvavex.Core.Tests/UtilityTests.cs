/*
 * Tests that local contact uids are consecutive, and that reopening a campaign database carries
 * the counter on from the uids already stored.
 */
using Evvavex.Core.DAL.Managers;
using Evvavex.Core.Domain;
using System.Text.RegularExpressions;
using Xunit;

// PluginManager, Utility and log4net hold process-wide state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Evvavex.Core.Tests
{
    public class UtilityTests : CampaignDatabase
    {
        [Fact]
        public void LocalContactIdsAreConsecutive()
        {
            string first = Utility.GenerateUniqueLocalContactUID();
            string second = Utility.GenerateUniqueLocalContactUID();

            Assert.Matches(new Regex(@"^Outlook\d{4,}$"), first);
            // Substring(7) drops the seven letters of "Outlook", leaving the number.
            Assert.Equal(int.Parse(first.Substring(7)) + 1, int.Parse(second.Substring(7)));
        }

        [Fact]
        public void LocalContactIdsGoOnFromTheStoredOnesAfterARestart()
        {
            string stored = Utility.GenerateUniqueLocalContactUID();
            new CampaignContactsManager().Save(new campaign_contact { email = "ivy@example.com", local_uid = stored, sync_status = "0", campaign_id = AddCampaign() });

            // The counter is reset to 1000 and the database reopened; GetSQLLiteFile moves it past
            // the stored uid, so the next uid is the stored number plus one.
            Utility.OUTLOOK_COUNTER = 1000;
            Utility.GetSQLLiteFile(CampaignUid);

            Assert.Equal("Outlook" + (int.Parse(stored.Substring(7)) + 1), Utility.GenerateUniqueLocalContactUID());
        }
    }
}
