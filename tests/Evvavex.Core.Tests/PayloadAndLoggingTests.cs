/*
 * Tests the sync payload built from new contacts, and that logging writes to the log folder after
 * setup. The payload test runs in a fixed time zone so that the conversion of local times to UTC
 * gives known strings.
 */
using Evvavex.Core.DAL.Managers;
using Evvavex.Core.Domain;
using Evvavex.Core.Helpers;
using Evvavex.Core.Model;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Evvavex.Core.Tests
{
    public class PayloadAndLoggingTests : CampaignDatabase
    {
        private readonly CampaignContactsManager manager = new CampaignContactsManager();

        [Fact]
        public void PayloadCarriesCampaignMemberAndUtcFollowUps()
        {
            // Mono takes the local time zone from TZ: at UTC+5:30 a local time sent as UTC shows.
            string zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Asia/Kolkata");
            // Cached zone data would keep the old zone, so the cache is cleared after each change
            // of TZ.
            TimeZoneInfo.ClearCachedData();
            try
            {
                long campaignId = AddCampaign();
                // The payload's member id is read from this user, giving "41".
                Utility.UserInfo = new User { MemberId = 41 };
                var sent = new DateTime(2026, 3, 2, 9, 30, 0);
                manager.Save(new campaign_contact { email = "gus@example.com", local_uid = "Outlook1001", sync_status = "0", campaign_id = campaignId, initial_contact = sent,
                    bounce = sent, response_date = sent, lead_generated_at = sent });
                manager.Save(new campaign_contact { email = "hal@example.com", local_uid = "Outlook1002", sync_status = "0", campaign_id = campaignId });
                DateTime before = DateTime.Now;

                var payload = manager.GetAllNewContactUIDs().ToJsonPostCampaignContact().CampaignContactStatusObject;

                Assert.Equal(CampaignUid, payload.campaign_uid);
                Assert.Equal("41", payload.member_id);
                // Newest first, so hal, saved second, comes before gus.
                Assert.Equal(new[] { "hal@example.com", "gus@example.com" }, payload.ContactsDataStatus.Select(c => c.email));
                var gus = payload.ContactsDataStatus[1];
                Assert.Equal(sent.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss") + "Z", gus.initial_contact);
                // 09:30 local at UTC+5:30 is 04:00 UTC, written with a trailing Z.
                Assert.Equal(new[] { "2026-03-02T04:00:00Z", "2026-03-02T04:00:00Z", "2026-03-02T04:00:00Z" }, new[] { gus.bounce, gus.response_date, gus.lead_generated_at });
                Assert.Null(gus.first_followup);
                // gus was saved without created_at, yet the value lies between before, taken after
                // both saves, and now, so it is filled in while the payload is built.
                Assert.InRange(gus.created_at, before, DateTime.Now);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void AfterSetupTheLibraryLogsIntoTheLogFolder()
        {
            string marker = Guid.NewGuid().ToString("N") + "@example.com";

            Logger.Setup();
            // With logging set up, a lookup writes "Email: " and the address, and the unique
            // marker finds that line.
            manager.GetByEmail(marker);

            Assert.Contains(Directory.GetFiles(Utility.GetLogFolder()), file =>
            {
                // ReadWrite sharing lets the file be read while the logger still holds it open.
                using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    return reader.ReadToEnd().Contains("Email: " + marker);
            });
        }
    }
}
