/*
 * Tests the contacts manager on a new database and campaign per test. The tests show how contacts
 * are saved, updated and found by email, and which rows each sync query returns. They also cover
 * how contacts coming from the server update the stored rows, what is returned, and what is
 * inserted.
 */
using Evvavex.Core.DAL.Managers;
using Evvavex.Core.Domain;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Evvavex.Core.Tests
{
    public class CampaignContactsManagerTests : CampaignDatabase
    {
        private readonly CampaignContactsManager manager = new CampaignContactsManager();
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own database file and
        /// campaign id.
        /// </summary>
        private readonly long campaignId;

        public CampaignContactsManagerTests()
        {
            campaignId = AddCampaign();
        }

        /// <summary>
        /// With no uid and sync status "0", a contact counts as new; each call also takes a fresh
        /// local uid.
        /// </summary>
        private campaign_contact Contact(string email, string uid = null, string syncStatus = "0")
        {
            return new campaign_contact
            {
                email = email,
                campaign_contact_uid = uid,
                local_uid = Utility.GenerateUniqueLocalContactUID(),
                sync_status = syncStatus,
                campaign_id = campaignId,
                created_at = DateTime.Now,
                updated_at = DateTime.Now
            };
        }

        private long IdOf(string email)
        {
            return manager.GetByEmail(email).id;
        }

        [Fact]
        public void ContactsAreStoredUpdatedAndFound()
        {
            manager.SaveAll(new[] { Contact("bo@example.com"), Contact("cy@example.com") }.AsQueryable());
            var changed = Contact("bo@example.com");
            // Copying the stored id makes Update change that row; di has no id and is inserted, so
            // three rows remain.
            changed.id = IdOf("bo@example.com");
            changed.lead_status_value = "Hot";
            manager.Update(changed);
            manager.Update(Contact("di@example.com"));

            Assert.Equal(3, manager.GetAll().Count());
            Assert.Equal("Hot", manager.GetById((int)changed.id).lead_status_value);
            Assert.Equal(campaignId, manager.GetByEmail("di@example.com").campaign_id);
        }

        [Fact]
        public void SaveSkipsAnEmailAlreadyStoredInAnotherCase()
        {
            manager.Save(Contact("Eve@Example.com"));
            // Emails are compared without case, so the second save is skipped and the first
            // spelling is kept.
            manager.Save(Contact("eve@example.COM"));

            Assert.Equal("Eve@Example.com", manager.GetAll().Single().email);
        }

        [Fact]
        public void GetByEmailMatchesTheAlternateEmailInAnyCase()
        {
            var contact = Contact("fay@example.com");
            contact.alternate_email = "Fay.Private@Example.org";
            manager.Save(contact);

            // The lookup also checks alternate_email, again without case, and gives null when
            // nothing matches.
            Assert.Equal("fay@example.com", manager.GetByEmail("fay.private@example.ORG").email);
            Assert.Null(manager.GetByEmail("nobody@example.com"));
        }

        [Fact]
        public void NewContactsAreThoseWithoutUidAndUnsynced()
        {
            manager.SaveAll(new[] { Contact("a1@example.com"), Contact("a2@example.com"), Contact("a3@example.com"),
                Contact("a4@example.com", "S-4"), Contact("a5@example.com", null, "1") }.AsQueryable());

            // a4 has a uid and a5 has status "1", so neither is new. The rest come newest first,
            // and a limit of 2 keeps the first two of that order.
            Assert.Equal(new[] { "a3@example.com", "a2@example.com", "a1@example.com" }, manager.GetAllNewContactUIDs().Select(c => c.email));
            Assert.Equal(new[] { "a3@example.com", "a2@example.com" }, manager.GetAllNewContactUIDs(2).Select(c => c.email));
            var ids = new List<long> { IdOf("a4@example.com"), IdOf("a5@example.com") };
            // With an id list, the listed rows are returned even though neither is new by the
            // usual rule.
            Assert.Equal(2, manager.GetAllNewContactUIDs(0, ids).Count());
        }

        [Fact]
        public void UpdatedContactsAreThoseWithUidChangedSinceTheLastSync()
        {
            DateTime lastSync = DateTime.Now.AddHours(-1);
            var old = Contact("b1@example.com", "S-1");
            old.updated_at = lastSync.AddHours(-1);
            manager.SaveAll(new[] { old, Contact("b2@example.com", "S-2"), Contact("b3@example.com") }.AsQueryable());

            // b1 changed before lastSync and b3 has no uid, so only b2 is returned; a null time
            // gives null, not an empty result.
            Assert.Equal("b2@example.com", manager.GetAllUpdatedContactUIDs(lastSync).Single().email);
            Assert.Null(manager.GetAllUpdatedContactUIDs(null));
        }

        [Fact]
        public void UnsyncedContactsHaveSyncStatusTwoOrMinusOne()
        {
            manager.SaveAll(new[] { Contact("c1@example.com", "S-1", "2"), Contact("c2@example.com", "S-2", "-1"),
                Contact("c3@example.com", "S-3", "1"), Contact("c4@example.com") }.AsQueryable());

            // Only statuses "2" and "-1" count; the emails are sorted because the query's order is
            // not part of the rule.
            Assert.Equal(new[] { "c1@example.com", "c2@example.com" }, manager.GetUnsyncedCount().Select(c => c.email).OrderBy(e => e));
        }

        [Fact]
        public void ServerChangesUpdateMatchingUidsAndReturnTheRest()
        {
            manager.Save(Contact("d1@example.com", "S-1"));
            var fromServer = Contact("d1-new@example.com", "S-1");
            fromServer.lead_status_value = "Cold";

            // The contact with uid S-1 overwrites the stored row's email and lead status. S-2
            // matches nothing, so it is returned rather than inserted.
            var left = manager.UpdateCampaingContacts(new[] { fromServer, Contact("d2@example.com", "S-2") }.AsQueryable());

            Assert.Equal("d2@example.com", left.Single().email);
            var stored = manager.GetAll().Single();
            Assert.Equal("d1-new@example.com", stored.email);
            Assert.Equal("Cold", stored.lead_status_value);
        }

        [Fact]
        public void BatchUpdateKeepsNullFollowUpsNullAndStoresTheNewUid()
        {
            manager.Save(Contact("e1@example.com"));
            var fromServer = Contact("e1@example.com", "S-9", "1");
            fromServer.id = IdOf("e1@example.com");
            fromServer.initial_contact = new DateTime(2026, 3, 2, 9, 30, 0, DateTimeKind.Local);

            manager.BatchUpdate(new[] { fromServer }.AsQueryable());

            var stored = manager.GetByEmail("e1@example.com");
            Assert.Equal("S-9", stored.campaign_contact_uid);
            // Both values are compared in UTC so that the kind the stored time comes back with
            // does not matter.
            Assert.Equal(fromServer.initial_contact.Value.ToUniversalTime(), stored.initial_contact.Value.ToUniversalTime());
            Assert.Null(stored.first_followup);
        }

        [Fact]
        public void UpdateAllUpdatesMatchesAndAddsTheRest()
        {
            manager.Save(Contact("f1@example.com", "S-1"));
            var fromServer = Contact("f1@example.com", "S-1", "1");
            fromServer.lead_status_value = "Hot";

            // f1 is updated in place and f2, which matches nothing, is added, leaving two rows.
            manager.UpdateAll(new[] { fromServer, Contact("f2@example.com", "S-2", "1") }.AsQueryable());

            Assert.Equal("Hot", manager.GetByEmail("f1@example.com").lead_status_value);
            Assert.Equal("S-2", manager.GetByEmail("f2@example.com").campaign_contact_uid);
            Assert.Equal(2, manager.GetAll().Count());
        }
    }
}
