/*
 * Declares storage for campaign contacts: lookup by id or email, single and bulk saves and
 * updates, and the queries sync needs for new contacts, contacts changed since a time, and
 * unsynced contacts. limit and ids narrow the new and updated queries.
 */
using Evvavex.Core.Domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvavex.Core.DAL.Interfaces.Managers
{
    public interface ICampaignContactsManager
    {
        IQueryable<campaign_contact> GetAll();
        IQueryable<campaign_contact> GetAllNewContactUIDs(int limit = 0, List<long> ids = null);
        IQueryable<campaign_contact> GetAllUpdatedContactUIDs(DateTime? lastSyncTime, List<long> ids = null, int limit = 0);
        campaign_contact GetById(int id);
        campaign_contact GetByEmail(string emailId);
        void Save(campaign_contact item);
        void SaveAll(IQueryable<campaign_contact> items);
        void Update(campaign_contact item);
        void BatchUpdate(IQueryable<campaign_contact> campContacts);
        void UpdateAll(IQueryable<campaign_contact> campContacts);
        List<campaign_contact> UpdateCampaingContacts(IQueryable<campaign_contact> campContacts);
        List<campaign_contact> GetUnsyncedCount();
    }
}
