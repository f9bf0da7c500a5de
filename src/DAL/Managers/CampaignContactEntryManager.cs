/*
 * Reads and writes campaign_contact_entrys rows through EvvavexDbContext. Single-row reads and
 * writes dispose their context before returning, while GetAll and GetEntrysToUpdate return
 * deferred queries on a context left open. Update inserts or updates depending on a match. Every
 * method logs exceptions at Info and swallows them, returning null or nothing instead.
 */
using Evvavex.Core.DAL.Interfaces.Managers;
using Evvavex.Core.Domain;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using log4net;

namespace Evvavex.Core.DAL.Managers
{
    public class CampaignContactEntryManager : ICampaignContactEntryManager
    {
         private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public IQueryable<campaign_contact_entrys> GetAll()
        {
            try
            {
                EvvavexDbContext context = new EvvavexDbContext();
                // The context is not disposed here because the returned query runs only when
                // enumerated and needs the context alive until then.
                return context.CampContEntry;
            }
            catch (Exception ex)
            {
                logger.Info("Exception in ICampaignContactEntryManager Calss GetAll method : \r\n" + ex);
                return null;
            }
        }

        public campaign_contact_entrys GetById(int id)
        {
            try
            {
                using (var dbContext = new EvvavexDbContext())
                {
                    // Returns null both when no row has this id and when the query fails; the
                    // context is disposed before the caller receives the entity, so later changes
                    // to it are not tracked.
                    return dbContext.CampContEntry.FirstOrDefault(t => t.id == id);
                }
            }
            catch (Exception ex)
            {
                logger.Info("Exception in ICampaignContactEntryManager Calss GetById method : \r\n" + ex);
                return null;
            }
        }

        public void Save(campaign_contact_entrys item)
        {
            try
            {
                using (var dbContext = new EvvavexDbContext())
                {
                    dbContext.CampContEntry.Add(item);
                    dbContext.SaveChanges();
                }

            }
            catch (Exception ex)
            {
                logger.Info("Exception in ICampaignContactEntryManager Calss Save method : \r\n" + ex);
               
            }
        }


        public void SaveAll(IQueryable<campaign_contact_entrys> items)
        {
            try
            {
                using (var dbContext = new EvvavexDbContext())
                {
                    // AddRange enumerates items here, so a query passed in is executed at this
                    // point, and all rows are saved in one SaveChanges call.
                    dbContext.CampContEntry.AddRange(items);
                    dbContext.SaveChanges();
                }

            }
            catch (Exception ex)
            {
                logger.Info("Exception in ICampaignContactEntryManager Calss SaveAll method : \r\n" + ex);
            }
        }
        public void Update(campaign_contact_entrys item)
        {

            try
            {
                using (var dbContext = new EvvavexDbContext())
                {
                    // && binds tighter than ||, so a row matches when both folder and email equal
                    // the item's or when entry_id alone does; an item with a known entry_id but a
                    // new folder therefore updates that row.
                    var dbobj = dbContext.CampContEntry.Where(t => t.folder == item.folder && t.email==item.email || t.entry_id == item.entry_id).FirstOrDefault();
                    if (dbobj != null)
                    {
                        dbobj.campaign_contact_uid = item.campaign_contact_uid;
                        dbobj.campaign_contact_local_UID = item.campaign_contact_local_UID;
                        dbobj.email = item.email;
                        dbobj.folder = item.folder;
                        dbobj.folder_type = item.folder_type;
                        dbobj.flag_status = item.flag_status;
                        dbobj.updated_at = item.updated_at;
                        dbobj.entry_id = item.entry_id;
                    }
                    else
                    {
                        dbContext.CampContEntry.Add(item);
                    }
                    dbContext.SaveChanges();

                }

            }
            catch (Exception ex)
            {
                logger.Info("Exception in ICampaignContactEntryManager Calss Update method : \r\n" + ex);

            }

        }



        /// <summary>
        /// campContUIDsString lists the UIDs separated by commas (spaces allowed); a row matches
        /// only a whole listed UID.
        /// </summary>
        public IQueryable<campaign_contact_entrys> GetEntrysToUpdate(string campContUIDsString, DateTime LastSyncDateTime)
        {
            try
            {
                // For example "a, b,,c" yields the three UIDs a, b and c; a null string throws
                // inside the try, so the method returns null.
                string[] campContUIDs = campContUIDsString.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Contains on the local array becomes an IN test in the query; only rows with
                // flag_status 1 changed strictly after LastSyncDateTime are kept, and the context
                // stays undisposed because the query is deferred.
                return new EvvavexDbContext().CampContEntry.Where(t => t.flag_status == 1 && campContUIDs.Contains(t.campaign_contact_uid) && t.updated_at > LastSyncDateTime);
            }
            catch (Exception ex)
            {
                logger.Info("Exception in ICampaignContactEntryManager Calss GetAll method : \r\n" + ex);
                return null;
            }
        }
    }
}
