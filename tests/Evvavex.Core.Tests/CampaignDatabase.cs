/*
 * Base class for tests that need their own campaign database: the constructor sets the shared
 * PluginManager, helpers build and store a campaign, and Dispose removes the file.
 */
using Evvavex.Core.BusinessLogic;
using Evvavex.Core.DAL.Managers;
using Evvavex.Core.Domain;
using System;
using System.IO;

namespace Evvavex.Core.Tests
{
    /// <summary>
    /// Points PluginManager at a new campaign database made by Utility.GetSQLLiteFile, and deletes
    /// the file afterwards.
    /// </summary>
    public abstract class CampaignDatabase : IDisposable
    {
        /// <summary>
        /// "T" plus twelve hex digits of a new Guid gives every test instance its own uid and file.
        /// </summary>
        protected readonly string CampaignUid = "T" + Guid.NewGuid().ToString("N").Substring(0, 12);

        protected CampaignDatabase()
        {
            PluginManager.Instance.CampUID = CampaignUid;
            PluginManager.Instance.ConectionString = Utility.GetSQLLiteFile(CampaignUid);
        }

        /// <summary>
        /// Fills every field the campaign manager needs; CampaignManagerTests shows that a campaign
        /// without a name is not stored.
        /// </summary>
        protected static campaign NewCampaign(string uid, string name)
        {
            return new campaign
            {
                campaign_uid = uid,
                campaign_name = name,
                account_name = "Northwind",
                status = "active",
                created_by = "annlee",
                updated_by = "annlee",
                created_at = DateTime.Now,
                updated_at = DateTime.Now,
                launch_date = DateTime.Today
            };
        }

        /// <summary>Stores this test's campaign and returns its local id.</summary>
        protected long AddCampaign()
        {
            // Stored through Update, so calling this twice for one uid keeps one row.
            var manager = new CampaignManager();
            manager.Update(NewCampaign(CampaignUid, "Spring outreach"));
            return manager.getCampIdByCampUID(CampaignUid);
        }

        public void Dispose()
        {
            // Assumes the connection string is "data source=" followed by the file path.
            File.Delete(PluginManager.Instance.ConectionString.Substring("data source=".Length));
        }
    }
}
