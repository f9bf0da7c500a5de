/*
 * Tests the campaign manager on a fresh database: that the file is copied from the schema only
 * once, that Update inserts or replaces by campaign uid along with the lookups that follow it, and
 * that campaigns missing a required field are not stored.
 */
using Evvavex.Core.BusinessLogic;
using Evvavex.Core.DAL.Managers;
using System.Linq;
using Xunit;

namespace Evvavex.Core.Tests
{
    public class CampaignManagerTests : CampaignDatabase
    {
        private readonly CampaignManager manager = new CampaignManager();

        [Fact]
        public void CampaignDatabaseIsCopiedFromTheSchemaOnce()
        {
            // The constructor's call made the file, so the flag is still false; the second call
            // finds the file, returns the same string, and sets it true.
            Assert.False(Utility.IsSQLSchemaExist);

            Assert.Equal(PluginManager.Instance.ConectionString, Utility.GetSQLLiteFile(CampaignUid));
            Assert.True(Utility.IsSQLSchemaExist);
            Assert.Empty(manager.GetAll());
        }

        [Fact]
        public void UpdateIsAnUpsertOnTheCampaignUid()
        {
            manager.Update(NewCampaign(CampaignUid, "Spring outreach"));
            var changed = NewCampaign(CampaignUid, "Summer outreach");
            changed.hot_count = 7;
            manager.Update(changed);

            var stored = manager.GetAll().Single();
            Assert.Equal("Summer outreach", stored.campaign_name);
            Assert.Equal(7, stored.hot_count);
            Assert.Equal(stored.id, manager.getCampIdByCampUID(CampaignUid));
            Assert.Equal("Summer outreach", manager.GetByCampaignId(CampaignUid).campaign_name);
            Assert.Equal(CampaignUid, manager.GetById((int)stored.id).campaign_uid);
            // An unknown uid gives 0, not an error.
            Assert.Equal(0, manager.getCampIdByCampUID("no-such-uid"));
        }

        [Fact]
        public void CampaignMissingARequiredFieldIsNotStored()
        {
            // A null name makes Save store nothing. SaveAll then stores neither C3 nor the valid
            // C2, so the whole batch fails together.
            manager.Save(NewCampaign(CampaignUid, null));
            manager.SaveAll(new[] { NewCampaign("C2", "Fine"), NewCampaign("C3", null) }.AsQueryable());

            Assert.Empty(manager.GetAll());
        }
    }
}
