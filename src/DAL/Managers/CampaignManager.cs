/*
 * Reads and writes campaign rows through EvvavexDbContext. It offers lookups by primary key id or
 * by campaign_uid, single and batch inserts, and an upsert keyed on campaign_uid that either
 * copies listed fields onto the stored row or adds the item as a new one. getCampIdByCampUID turns
 * a campaign_uid into the numeric id and returns 0 when the lookup throws. Exceptions are caught,
 * logged through log4net and not passed on, so the read methods signal failure with null or 0.
 */
using Evvavex.Core.DAL.Interfaces.Managers;
using Evvavex.Core.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Data.SqlClient;
using System.Linq;
using log4net;
using log4net.Config;

namespace Evvavex.Core.DAL.Managers
{
    public class CampaignManager : ICampaignManager
    {
        /// <summary>
        /// One logger is shared by all instances and named after the declaring type, which is found
        /// by reflection.
        /// </summary>
        private static readonly log4net.ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The context is left open because the returned set is a deferred query that the caller
        /// enumerates later. Query errors therefore usually appear at enumeration time, outside
        /// this catch.
        /// </summary>
        public IQueryable<campaign> GetAll()
        {
            try
            {
                var db = new EvvavexDbContext();
                return db.Campaigns;
            }
            catch (Exception e)
            {
                logger.Info("Exception in CampaignManager Calss GetAll method : \r\n" + e);
                return null;
            }
        }


        /// <summary>
        /// FirstOrDefault runs right away and returns null when no campaign has this uid. The
        /// context is not disposed, so the returned entity stays tracked by it.
        /// </summary>
        public campaign GetByCampaignId(string campId)
        {
            try
            {
                var db = new EvvavexDbContext();
                return db.Campaigns.FirstOrDefault(t => t.campaign_uid == campId);
            }
            catch (Exception e)
            {
                logger.Info("Exception in CampaignManager Calss GetByCampaignId method : \r\n" + e);
                return null;
            }
        }

        /// <summary>
        /// This matches on primary key id instead of campaign_uid. Otherwise it behaves like
        /// GetByCampaignId: it returns null when nothing matches or the query fails, and the
        /// context is left open.
        /// </summary>
        public campaign GetById(int id)
        {
            try
            {
                var db = new EvvavexDbContext();
                return db.Campaigns.FirstOrDefault(t => t.id == id);
            }
            catch (Exception e)
            {
                logger.Info("Exception in CampaignManager Calss GetById method : \r\n" + e);
                return null;
            }
        }

        /// <summary>
        /// Unlike the contact Save, this performs no existence check. Each call adds the item as a
        /// new row, so saving the same campaign twice stores it twice unless the database rejects
        /// it.
        /// </summary>
        public void Save(campaign item)
        {
            try
            {
                using (EvvavexDbContext db = new EvvavexDbContext())
                {
                    db.Campaigns.Add(item);
                    db.SaveChanges();
                }
            }
            catch (DbEntityValidationException dbEx)
            {
                // Each validation error wraps the previous one. With errors A then B, the logged
                // message is B, and its InnerException chain holds A and then the original
                // exception.
                Exception raise = dbEx;
                foreach (var validationErrors in dbEx.EntityValidationErrors)
                {
                    foreach (var validationError in validationErrors.ValidationErrors)
                    {
                        string message = string.Format("{0}:{1}",
                            validationErrors.Entry.Entity.ToString(),
                            validationError.ErrorMessage);
                        // raise a new exception nesting
                        // the current instance as InnerException
                        raise = new InvalidOperationException(message, raise);
                    }
                }
                logger.Error(raise.Message, raise);
            } 
            catch (Exception e)
            {
                logger.Info("Exception in CampaignManager Calss Save method : \r\n" + e);
            }
        }

        /// <summary>
        /// AddRange enumerates items, running the caller's query if needed. A single SaveChanges
        /// writes every insert, so one failure stores none of them.
        /// </summary>
        public void SaveAll(IQueryable<campaign> items)
        {
            try
            {
                using (EvvavexDbContext db = new EvvavexDbContext())
                {
                    db.Campaigns.AddRange(items);
                    db.SaveChanges();
                }
            }
            catch (DbEntityValidationException dbEx)
            {
                Exception raise = dbEx;
                foreach (var validationErrors in dbEx.EntityValidationErrors)
                {
                    foreach (var validationError in validationErrors.ValidationErrors)
                    {
                        string message = string.Format("{0}:{1}",
                            validationErrors.Entry.Entity.ToString(),
                            validationError.ErrorMessage);
                        // raise a new exception nesting
                        // the current instance as InnerException
                        raise = new InvalidOperationException(message, raise);
                    }
                }
                logger.Error(raise.Message, raise);
            }
            catch (Exception e)
            {
                logger.Info("Exception in CampaignManager Calss SaveAll method : \r\n" + e);
            }
        }

        /// <summary>
        /// The stored row is matched by campaign_uid, not by id. When it exists, the fields below
        /// are copied onto it and its id and campaign_uid stay unchanged. When it does not exist,
        /// the item is added as a new row.
        /// </summary>
        public void Update(campaign item)
        {
            try
            {
                using (EvvavexDbContext db = new EvvavexDbContext())
                {
                    var dbCamp = db.Campaigns.FirstOrDefault(t => t.campaign_uid == item.campaign_uid);

                    if (dbCamp != null)
                    {
                        dbCamp.campaigner_target = item.campaigner_target;
                        dbCamp.account_name = item.account_name;
                       dbCamp.created_at = item.created_at;
                        dbCamp.created_by = item.created_by;
                        dbCamp.launch_date = item.launch_date;
                        dbCamp.campaign_name = item.campaign_name;
                        dbCamp.researcher_target = item.researcher_target;
                        dbCamp.status = item.status;
                        dbCamp.updated_at = item.updated_at;
                        dbCamp.updated_by = item.updated_by;

                        // The counters are overwritten with the incoming values, not added to the
                        // stored ones. For example, a stored mail_sent of 40 and an item with 5
                        // leaves 5.
                        dbCamp.bounce_count = item.bounce_count;
                        dbCamp.cold_count = item.cold_count;
                        dbCamp.lead_count = item.lead_count;
                        dbCamp.hot_count = item.hot_count;
                        dbCamp.accepted_count = item.accepted_count;
                        dbCamp.negative_count = item.negative_count;
                        dbCamp.mail_sent = item.mail_sent;
                        dbCamp.today_mail_sent = item.today_mail_sent;
                        dbCamp.weekly_mail_sent = item.weekly_mail_sent;
                        dbCamp.weekly_campaigner_target = item.weekly_campaigner_target;
                    }
                    else
                    {
                        db.Campaigns.Add(item);
                    }

                    // Save failures are caught by this inner handler. The outer catch covers
                    // creating the context and the uid lookup.
                    try
                    {
                        db.SaveChanges();
                    }
                    catch (DbEntityValidationException dbEx)
                    {
                        Exception raise = dbEx;
                        foreach (var validationErrors in dbEx.EntityValidationErrors)
                        {
                            foreach (var validationError in validationErrors.ValidationErrors)
                            {
                                string message = string.Format("{0}:{1}",
                                    validationErrors.Entry.Entity.ToString(),
                                    validationError.ErrorMessage);
                                // raise a new exception nesting
                                // the current instance as InnerException
                                raise = new InvalidOperationException(message, raise);
                            }
                        }
                        logger.Error(raise.Message, raise);
                    }
                    catch (Exception e)
                    {
                        logger.Info("Exception in CampaignManager Calss Update method : \r\n" + e);
                    }

                }
            }
            catch (Exception e)
            {
                logger.Info("Exception in CampaignManager Calss Update method : \r\n" + e);
            }
        }
        /// <summary>
        /// When no campaign has this uid, FirstOrDefault yields null and reading id throws a
        /// NullReferenceException. The catch then returns 0, so 0 stands for both "not found" and
        /// "query failed".
        /// </summary>
        public long getCampIdByCampUID(string campUId)
        {
            try
            {
                using (var db = new EvvavexDbContext())
                {
                    return db.Campaigns.Where(b => b.campaign_uid == campUId).FirstOrDefault().id;
                }
            }
            catch (Exception e)
            {
                logger.Info("Exception in CampaignManager Calss GetById method : \r\n" + e);
                return 0;
            }
        }
    }
}
