/*
 * Tests the entry manager against a fresh campaign database. One test shows that Update changes
 * the row with the same entry id and inserts otherwise. The other shows which entries count as
 * needing sending: flagged, listed by exact contact uid, and changed after the last sync.
 */
using Evvavex.Core.DAL.Managers;
using Evvavex.Core.Domain;
using System;
using System.Linq;
using Xunit;

namespace Evvavex.Core.Tests
{
    public class CampaignContactEntryManagerTests : CampaignDatabase
    {
        private readonly CampaignContactEntryManager manager = new CampaignContactEntryManager();

        /// <summary>
        /// Each entry gets an email built from its entry id and equal created and updated times, so
        /// a test sets an entry's age through updatedAt.
        /// </summary>
        private static campaign_contact_entrys Entry(string entryId, string uid, int flagStatus, DateTime updatedAt)
        {
            return new campaign_contact_entrys
            {
                entry_id = entryId,
                campaign_contact_uid = uid,
                folder = "Inbox",
                email = entryId + "@example.com",
                flag_status = flagStatus,
                created_at = updatedAt,
                updated_at = updatedAt
            };
        }

        [Fact]
        public void UpdateMatchesByEntryIdAndInsertsOtherwise()
        {
            manager.Save(Entry("E1", "S-1", 0, DateTime.Now));
            var moved = Entry("E1", "S-1", 1, DateTime.Now);
            moved.folder = "Sent Items";
            // E1 matches the saved entry by entry id and is changed in place; E2 has no match and
            // is inserted, giving two rows.
            manager.Update(moved);
            manager.Update(Entry("E2", "S-2", 0, DateTime.Now));

            Assert.Equal(2, manager.GetAll().Count());
            var stored = manager.GetAll().Single(e => e.entry_id == "E1");
            Assert.Equal("Sent Items", stored.folder);
            Assert.Equal(1, manager.GetById((int)stored.id).flag_status);
        }

        [Fact]
        public void EntriesToUpdateAreFlaggedListedAndChangedSinceTheLastSync()
        {
            DateTime lastSync = DateTime.Now.AddHours(-1);
            manager.SaveAll(new[]
            {
                Entry("E1", "S-1", 1, DateTime.Now),
                Entry("E2", "S-2", 0, DateTime.Now),
                Entry("E3", "S-3", 1, lastSync.AddHours(-1)),
                Entry("E4", "S-4", 1, DateTime.Now),
                Entry("E5", "S-", 1, DateTime.Now),
                Entry("E6", "", 1, DateTime.Now)
            }.AsQueryable());

            // E2 is unflagged, E3 changed before lastSync, E4 is not listed, and neither E5's "S-"
            // nor E6's empty uid counts as a listed uid, so only E1 is left.
            Assert.Equal("E1", manager.GetEntrysToUpdate("S-1,S-2,S-3", lastSync).Single().entry_id);
        }
    }
}
