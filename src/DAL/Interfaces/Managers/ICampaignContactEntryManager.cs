/*
 * Declares how campaign contact entries are listed, found by id, saved, updated, and selected for
 * sending by contact uid list and last sync time.
 */
using Evvavex.Core.Domain;
using System;
using System.Linq;

namespace Evvavex.Core.DAL.Interfaces.Managers
{
    public interface ICampaignContactEntryManager
    {
        IQueryable<campaign_contact_entrys> GetAll();
        campaign_contact_entrys GetById(int id);
        void Save(campaign_contact_entrys item);
        void SaveAll(IQueryable<campaign_contact_entrys> items);
        void Update(campaign_contact_entrys item);
        IQueryable<campaign_contact_entrys> GetEntrysToUpdate(string campContUIDsString, DateTime LastSyncDateTime);
    }
}
