/*
 * Signs a user in, checks the campaign access code, points the shared PluginManager at that
 * campaign's local SQLite file, upserts the campaign row, saves one contact per remaining argument
 * and prints the JSON sync payload of the contacts not yet sent. It exits with 2 on bad usage, 1
 * when sign-in or the access code is refused, and 0 otherwise.
 */
using Evvavex.Core;
using Evvavex.Core.BusinessLogic;
using Evvavex.Core.DAL.Managers;
using Evvavex.Core.Domain;
using Evvavex.Core.Helpers;
using Evvavex.Core.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace CampaignSync
{
    /// <summary>
    /// Does the host's part for Evvavex.Core: signs in, opens a campaign's database, stores the
    /// given contacts and prints the sync payload of the new ones.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            // Four fixed arguments plus at least one contact email are needed, so fewer than five
            // is a usage error.
            if (args.Length < 5)
            {
                Console.Error.WriteLine("usage: CampaignSync.exe email password campaign-uid access-code contact-email...");
                return 2;
            }
            string campUid = args[2];
            Logger.Setup();

            var userService = new UserService();
            var user = userService.Login(args[0], args[1], 1);
            if (user == null || !user.Success)
            {
                Console.WriteLine("Sign-in refused for " + args[0]);
                return 1;
            }
            Console.WriteLine("Signed in as " + user.Name);

            // The member id and pseudo name come from the login result. A reply that is not a
            // JObject becomes null and is refused below.
            var reply = userService.IsValidAccessCode(campUid, args[3], user.MemberId, user.pseudo_name) as JObject;
            Console.WriteLine("Access code reply: " + (reply == null ? "none" : reply.ToString(Formatting.None)));
            // A missing "success" key gives null, which is not true, so the run stops.
            if (reply == null || (bool?)reply["success"] != true)
                return 1;

            // The managers created below work on the database named here, so both values are set
            // before any manager is made.
            PluginManager.Instance.CampUID = campUid;
            PluginManager.Instance.ConectionString = Utility.GetSQLLiteFile(campUid);

            var campaigns = new CampaignManager();
            // Update stores by campaign uid, so running again for the same uid changes the one row
            // instead of adding another.
            campaigns.Update(new campaign
            {
                campaign_uid = campUid,
                campaign_name = campUid,
                account_name = campUid,
                status = "active",
                created_by = user.UserName,
                updated_by = user.UserName,
                created_at = DateTime.Now,
                updated_at = DateTime.Now,
                launch_date = DateTime.Today
            });
            long campaignId = campaigns.getCampIdByCampUID(campUid);

            var contacts = new CampaignContactsManager();
            // Save skips an email already stored, in any letter case, so repeated runs do not
            // duplicate contacts.
            foreach (string email in args.Skip(4))
            {
                contacts.Save(new campaign_contact
                {
                    email = email,
                    local_uid = Utility.GenerateUniqueLocalContactUID(),
                    sync_status = "0",
                    campaign_id = campaignId,
                    created_at = DateTime.Now,
                    updated_at = DateTime.Now
                });
            }

            // Contacts with no server uid and sync status "0" are the new ones. The payload takes
            // its member id from the user that Login stored in Utility.UserInfo.
            Console.WriteLine(JsonConvert.SerializeObject(contacts.GetAllNewContactUIDs().ToJsonPostCampaignContact(), Formatting.Indented));
            return 0;
        }
    }
}
