/*
 * Reads and writes campaign_contact rows through EvvavexDbContext, with each method opening its
 * own context. The query methods return deferred IQueryable sequences. One selects contacts that
 * still lack a campaign_contact_uid, another selects contacts changed after a given time, both
 * filtered on sync_status "0", and either can instead fetch rows by an explicit id list. The write
 * methods insert new rows, or copy incoming fields onto existing rows matched by id or by
 * campaign_contact_uid, and then save. UpdateAll feeds the unmatched contacts returned by
 * UpdateCampaingContacts into SaveAll, so that those contacts get inserted. Exceptions are caught
 * inside the methods and logged through log4net, and are not passed on to callers.
 */
using log4net;
using log4net.Config;
using Evvavex.Core.DAL.Interfaces.Managers;
using Evvavex.Core.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;

namespace Evvavex.Core.DAL.Managers
{
    public class CampaignContactsManager : ICampaignContactsManager
    {
        /// <summary>
        /// One logger is shared by all instances and named after the declaring type, which is found
        /// by reflection, so every log line from this class carries that type name.
        /// </summary>
        private static readonly log4net.ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The context is not disposed, and this is deliberate: the returned set is an unexecuted
        /// query that needs a live context when the caller enumerates it. A using block would
        /// dispose the context before that happens. Creating the set seldom runs SQL, so query
        /// errors usually appear at enumeration time, outside this catch.
        /// </summary>
        public IQueryable<campaign_contact> GetAll()
        {
            try
            {
                var db = new EvvavexDbContext();
                return db.CampaignContacts;
            }
            catch (Exception e)
            {
                logger.Info("Exception in CampaignContactsManager Calss GetAll method : \r\n" + e);
                return null;
            }
        }

        /// <summary>
        /// When ids is null, this selects contacts with a null or empty campaign_contact_uid and
        /// sync_status "0", ordered by descending id. A limit of 0 means no cap; otherwise the
        /// limit is applied after ordering, so limit 50 returns the 50 highest ids. When ids is
        /// given, the uid and status filters and the ordering are all skipped. The context stays
        /// open, as in GetAll.
        /// </summary>
        public IQueryable<campaign_contact> GetAllNewContactUIDs(int limit = 0, List<long> ids = null)
        {
            try
            {
                IQueryable<campaign_contact> campaignContactsQuery = null;
                var db = new EvvavexDbContext();

                if (ids == null)
                {
                    if (limit != 0)
                        campaignContactsQuery = db.CampaignContacts.OrderByDescending(o => o.id).Where(t => string.IsNullOrEmpty(t.campaign_contact_uid) && t.sync_status == "0").Take(limit);
                    else
                        campaignContactsQuery = db.CampaignContacts.OrderByDescending(o => o.id).Where(t => string.IsNullOrEmpty(t.campaign_contact_uid) && t.sync_status == "0");
                }
                else
                {
                    // Only rows whose id appears in the list are returned; an empty list matches
                    // no rows.
                    campaignContactsQuery = db.CampaignContacts.Where(t => ids.Contains(t.id));
                }

                return campaignContactsQuery;
            }
            catch (Exception e)
            {
                logger.Info("Exception in CampaignContactsManager Calss GetAllNewContactUIDs method : \r\n" + e);
                return null;
            }
        }

        /// <summary>
        /// This is the counterpart for contacts that already have a uid. It requires a non-empty
        /// campaign_contact_uid, sync_status "0" and updated_at strictly after lastSyncTime. For
        /// example, with lastSyncTime at 10:00, a row updated at exactly 10:00 is left out. Note
        /// that ids comes before limit here, unlike in GetAllNewContactUIDs.
        /// </summary>
        public IQueryable<campaign_contact> GetAllUpdatedContactUIDs(DateTime? lastSyncTime, List<long> ids = null, int limit = 0)
        {
            try
            {
                IQueryable<campaign_contact> campaignContactsQuery = null;
                var db = new EvvavexDbContext();
                logger.Info("Last sync time while getting data from db to sync : " + lastSyncTime);

                // When lastSyncTime is null, no branch runs and the method returns null instead of
                // an empty query, even if ids was supplied. Callers must check for null.
                if (lastSyncTime != null)
                {
                    if (ids == null)
                    {
                        if (limit != 0)
                            campaignContactsQuery = db.CampaignContacts.OrderByDescending(o => o.id).Where(t => !string.IsNullOrEmpty(t.campaign_contact_uid) && t.updated_at > lastSyncTime && t.sync_status == "0").Take(limit);
                        else
                            campaignContactsQuery = db.CampaignContacts.OrderByDescending(o => o.id).Where(t => !string.IsNullOrEmpty(t.campaign_contact_uid) && t.updated_at > lastSyncTime && t.sync_status == "0");
                    }
                    else
                    {
                        // The id-list branch ignores lastSyncTime, the uid test and sync_status.
                        campaignContactsQuery = db.CampaignContacts.Where(t => ids.Contains(t.id));
                    }
                }

                return campaignContactsQuery;
            }
            catch (Exception e)
            {
                logger.Info("Exception in CampaignContactsManager Calss GetAllUpdatedContactUIDs method : \r\n" + e);
                return null;
            }
        }

        /// <summary>
        /// FirstOrDefault runs the query right away, so the entity is loaded before the using block
        /// disposes the context. The method returns null both when no row has this id and when the
        /// query fails.
        /// </summary>
        public campaign_contact GetById(int id)
        {
            try
            {
                using (EvvavexDbContext db = new EvvavexDbContext())
                {
                    return db.CampaignContacts.FirstOrDefault(t => t.id == id);
                }
            }
            catch (Exception e)
            {
                logger.Info("Exception in CampaignContactsManager Calss GetById method : \r\n" + e);
                return null;
            }
        }


        /// <summary>
        /// A row matches if either email or alternate_email equals emailId, and the first match
        /// found is returned. The address is logged before the query runs. The result is null when
        /// nothing matches or when the query throws.
        /// </summary>
        public campaign_contact GetByEmail(string emailId)
        {
            try
            {
                logger.Info(string.Format("Email: {0}", emailId));
                using (EvvavexDbContext db = new EvvavexDbContext())
                {
                    return db.CampaignContacts.FirstOrDefault(t => (t.email.Equals(emailId, StringComparison.OrdinalIgnoreCase) || t.alternate_email.Equals(emailId, StringComparison.OrdinalIgnoreCase)));
                }
            }
            catch (Exception e)
            {
                logger.Info("Exception in CampaignContactsManager Calss GetByEmail method : \r\n" + e);
                return null;
            }
        }

        public void Save(campaign_contact item)
        {
            try
            {
                using (EvvavexDbContext db = new EvvavexDbContext())
                {
                    // Insertion is guarded by an email lookup. If a row with the same email
                    // already exists, the item is neither added nor saved, and the caller gets no
                    // signal that this happened.
                    var c = db.CampaignContacts.FirstOrDefault(t => t.email.Equals(item.email, StringComparison.CurrentCultureIgnoreCase));
                    if (c == null)
                    {
                        db.CampaignContacts.Add(item);
                        db.SaveChanges();
                    }
                }
            }
            catch (DbEntityValidationException dbEx)
            {
                // Each validation error wraps the previous exception. With errors A then B,
                // raise.Message holds B, its InnerException holds A, and the innermost is the
                // original DbEntityValidationException, so the log shows the whole chain.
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
                // Validation failures are logged at Error level, while other failures go to Info.
                // Neither is rethrown, so a void caller cannot tell that nothing was stored.
                logger.Error(raise.Message, raise);
            }
            catch (Exception e)
            {
                logger.Info("Exception in CampaignContactsManager Calss Save method : \r\n" + e);
            }
        }

        /// <summary>
        /// Unlike Save, this performs no duplicate-email check. AddRange enumerates items, which
        /// runs the caller's query if it has not run yet. All inserts share one SaveChanges call,
        /// so a validation or database failure leaves none of them stored.
        /// </summary>
        public void SaveAll(IQueryable<campaign_contact> items)
        {
            try
            {
                using (EvvavexDbContext db = new EvvavexDbContext())
                {
                    db.CampaignContacts.AddRange(items);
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
                logger.Info("Exception in CampaignContactsManager Calss SaveAll method : \r\n" + e);
            }
        }

        /// <summary>
        /// The row is looked up by primary key with Find. When the row exists, only the fields
        /// listed below are copied onto it; campaign_contact_uid and id keep their stored values.
        /// When no row has item.id, the whole item is added as a new row.
        /// </summary>
        public void Update(campaign_contact item)
        {
            try
            {
                using (EvvavexDbContext db = new EvvavexDbContext())
                {
                    var dbCacmpCont = db.CampaignContacts.Find(item.id);

                    if (dbCacmpCont != null)
                    {
                        dbCacmpCont.bounce = item.bounce;
                        dbCacmpCont.campaigner = item.campaigner;
                        dbCacmpCont.lead_status_value = item.lead_status_value;
                        dbCacmpCont.created_at = item.created_at;
                        dbCacmpCont.initial_contact = item.initial_contact;
                        dbCacmpCont.first_followup = item.first_followup;
                        dbCacmpCont.second_followup = item.second_followup;
                        dbCacmpCont.third_followup = item.third_followup;
                        dbCacmpCont.fourth_followup = item.fourth_followup;
                        dbCacmpCont.fifth_followup = item.fifth_followup;
                        dbCacmpCont.sixth_followup = item.sixth_followup;
                        dbCacmpCont.seventh_followup = item.seventh_followup;
                        dbCacmpCont.eighth_followup = item.eighth_followup;
                        dbCacmpCont.ninth_followup = item.ninth_followup;
                        dbCacmpCont.tenth_followup = item.tenth_followup;
                        dbCacmpCont.eleventh_followup = item.eleventh_followup;
                        dbCacmpCont.first_response = item.first_response;
                        dbCacmpCont.from_email = item.from_email;
                        dbCacmpCont.alternate_email = item.alternate_email;
                        dbCacmpCont.email = item.email;
                        dbCacmpCont.second_response = item.second_response;
                        dbCacmpCont.updated_at = item.updated_at;
                        dbCacmpCont.response_date = item.response_date;
                        // Update copies local_uid and sync_status, which BatchUpdate does not
                        // treat the same way: BatchUpdate leaves local_uid alone and copies
                        // campaign_contact_uid instead.
                        dbCacmpCont.local_uid = item.local_uid;
                        dbCacmpCont.assigned_to = item.assigned_to;
                        dbCacmpCont.lead_summary_token = item.lead_summary_token;
                        dbCacmpCont.lead_generated_at = item.lead_generated_at;
                        dbCacmpCont.color_code = item.color_code;
                        dbCacmpCont.dnc_flag = item.dnc_flag;
                        dbCacmpCont.contact_status = item.contact_status;
                        dbCacmpCont.sync_status = item.sync_status;
                        dbCacmpCont.email_thread = item.email_thread;

                    }
                    else
                    {
                        db.CampaignContacts.Add(item);
                    }

                    // Save failures are caught by this inner handler. The outer catch only sees
                    // failures from creating the context or from Find.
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
                        logger.Info("Exception in CampaignContactsManager Calss Update method : \r\n" + e);
                    }
                }
            }
            catch (Exception e)
            {
                logger.Info("Exception in CampaignContactsManager Calss Update method : \r\n" + e);
            }

        }

        /// <summary>
        /// Enumerating campContacts runs the caller's query, and each contact is matched by id with
        /// Find in this context. Ids with no stored row are skipped, not inserted, unlike in
        /// Update. All changes are written by the single SaveChanges after the loop, so one failure
        /// discards the whole batch.
        /// </summary>
        public void BatchUpdate(IQueryable<campaign_contact> campContacts)
        {
            try
            {
                using (EvvavexDbContext db = new EvvavexDbContext())
                {
                    foreach (var contact in campContacts)
                    {
                        var dbCacmpCont = db.CampaignContacts.Find(contact.id);

                        if (dbCacmpCont != null)
                        {
                            dbCacmpCont.bounce = contact.bounce;
                            dbCacmpCont.campaigner = contact.campaigner;
                            dbCacmpCont.lead_status_value = contact.lead_status_value;
                            dbCacmpCont.created_at = contact.created_at;
                            dbCacmpCont.first_response = contact.first_response;
                            dbCacmpCont.from_email = contact.from_email;
                            dbCacmpCont.alternate_email = contact.alternate_email;
                            dbCacmpCont.email = contact.email;
                            // Each followup date goes through a string round trip and then
                            // ToUniversalTime before it is stored, so these columns end up in UTC
                            // while the other date fields are copied as given. A null date stays
                            // null.
                            dbCacmpCont.initial_contact = contact.initial_contact == null ? null : (DateTime?)Convert.ToDateTime(contact.initial_contact.ToString()).ToUniversalTime();
                            // The reparsed value has DateTimeKind Unspecified, which
                            // ToUniversalTime treats as local time. On a machine at UTC+05:30, a
                            // value of 10:00 is stored as 04:30. The default ToString format also
                            // drops fractional seconds.
                            dbCacmpCont.first_followup = contact.first_followup == null ? null : (DateTime?)Convert.ToDateTime(contact.first_followup.ToString()).ToUniversalTime();
                            dbCacmpCont.second_followup = contact.second_followup == null ? null : (DateTime?)Convert.ToDateTime(contact.second_followup.ToString()).ToUniversalTime();
                            dbCacmpCont.third_followup = contact.third_followup == null ? null : (DateTime?)Convert.ToDateTime(contact.third_followup.ToString()).ToUniversalTime();
                            dbCacmpCont.fourth_followup = contact.fourth_followup == null ? null : (DateTime?)Convert.ToDateTime(contact.fourth_followup.ToString()).ToUniversalTime();
                            dbCacmpCont.fifth_followup = contact.fifth_followup == null ? null : (DateTime?)Convert.ToDateTime(contact.fifth_followup.ToString()).ToUniversalTime();
                            dbCacmpCont.sixth_followup = contact.sixth_followup == null ? null : (DateTime?)Convert.ToDateTime(contact.sixth_followup.ToString()).ToUniversalTime();
                            dbCacmpCont.seventh_followup = contact.seventh_followup == null ? null : (DateTime?)Convert.ToDateTime(contact.seventh_followup.ToString()).ToUniversalTime();
                            dbCacmpCont.eighth_followup = contact.eighth_followup == null ? null : (DateTime?)Convert.ToDateTime(contact.eighth_followup.ToString()).ToUniversalTime();
                            dbCacmpCont.ninth_followup = contact.ninth_followup == null ? null : (DateTime?)Convert.ToDateTime(contact.ninth_followup.ToString()).ToUniversalTime();
                            dbCacmpCont.tenth_followup = contact.tenth_followup == null ? null : (DateTime?)Convert.ToDateTime(contact.tenth_followup.ToString()).ToUniversalTime();
                            dbCacmpCont.eleventh_followup = contact.eleventh_followup == null ? null : (DateTime?)Convert.ToDateTime(contact.eleventh_followup.ToString()).ToUniversalTime();
                            dbCacmpCont.second_response = contact.second_response;
                            dbCacmpCont.updated_at = contact.updated_at;
                            // Unlike Update, this copies the incoming campaign_contact_uid onto
                            // the stored row.
                            dbCacmpCont.campaign_contact_uid = contact.campaign_contact_uid;
                            dbCacmpCont.response_date = contact.response_date;
                            dbCacmpCont.assigned_to = contact.assigned_to;
                            dbCacmpCont.lead_summary_token = contact.lead_summary_token;
                            dbCacmpCont.lead_generated_at = contact.lead_generated_at;
                            dbCacmpCont.color_code = contact.color_code;
                            dbCacmpCont.dnc_flag = contact.dnc_flag;
                            dbCacmpCont.contact_status = contact.contact_status;
                            dbCacmpCont.sync_status = contact.sync_status;
                            dbCacmpCont.email_thread = contact.email_thread;
                        }
                    }

                    // Failures in enumerating campContacts or in Find reach the outer catch
                    // instead, and changes made before the failure are never saved.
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
                        logger.Info("Exception in CampaignContactsManager Calss BatchUpdate method : \r\n" + e);
                    }
                }
            }
            catch (Exception e)
            {
                logger.Info("Exception in CampaignContactsManager Calss BatchUpdate method : \r\n" + e);
            }
        }

        /// <summary>
        /// Merges server records: rows matched by campaign_contact_uid are updated and the rest are
        /// added as new rows.
        /// </summary>
        public void UpdateAll(IQueryable<campaign_contact> campContacts)
        {
            // The order matters here. UpdateCampaingContacts first saves the matched rows and
            // returns the unmatched ones, and then SaveAll inserts those in a second context with
            // its own SaveChanges. Even if the first save fails, the unmatched list is still
            // returned and inserted.
            SaveAll(UpdateCampaingContacts(campContacts).AsQueryable());
        }
        /// <summary>
        /// Incoming contacts are matched to stored rows by campaign_contact_uid, not by id. If
        /// several rows share a uid, only the first one found is changed. sync_status and local_uid
        /// are not copied, so they keep their stored values. The method returns the contacts that
        /// matched no row.
        /// </summary>
        public List<campaign_contact> UpdateCampaingContacts(IQueryable<campaign_contact> campContacts)
        {
            // update and return the left out contacts to save in local db
            List<campaign_contact> leftList = new List<campaign_contact>();
            try
            {
                using (EvvavexDbContext db = new EvvavexDbContext())
                {
                    // Each item costs one lookup query, and enumerating campContacts itself runs
                    // the caller's query.
                    foreach (var item in campContacts)
                    {
                        //update existed items
                        var dbCacmpCont = db.CampaignContacts.Where(t => t.campaign_contact_uid.Equals(item.campaign_contact_uid)).FirstOrDefault();

                        if (dbCacmpCont != null)
                        {
                            dbCacmpCont.bounce = item.bounce;
                            dbCacmpCont.campaigner = item.campaigner;
                            dbCacmpCont.lead_status_value = item.lead_status_value;
                            dbCacmpCont.created_at = item.created_at;
                            dbCacmpCont.first_response = item.first_response;
                            dbCacmpCont.from_email = item.from_email;
                            dbCacmpCont.alternate_email = item.alternate_email;
                            dbCacmpCont.email = item.email;
                            dbCacmpCont.initial_contact = item.initial_contact;
                            dbCacmpCont.first_followup = item.first_followup;
                            dbCacmpCont.second_followup = item.second_followup;
                            dbCacmpCont.third_followup = item.third_followup;
                            dbCacmpCont.fourth_followup = item.fourth_followup;
                            dbCacmpCont.fifth_followup = item.fifth_followup;
                            dbCacmpCont.sixth_followup = item.sixth_followup;
                            dbCacmpCont.seventh_followup = item.seventh_followup;
                            dbCacmpCont.eighth_followup = item.eighth_followup;
                            dbCacmpCont.ninth_followup = item.ninth_followup;
                            dbCacmpCont.tenth_followup = item.tenth_followup;
                            dbCacmpCont.eleventh_followup = item.eleventh_followup;
                            dbCacmpCont.second_response = item.second_response;
                            dbCacmpCont.campaign_contact_uid = item.campaign_contact_uid;
                            dbCacmpCont.response_date = item.response_date;
                            dbCacmpCont.assigned_to = item.assigned_to;
                            dbCacmpCont.lead_summary_token = item.lead_summary_token;
                            dbCacmpCont.lead_generated_at = item.lead_generated_at;
                            dbCacmpCont.color_code = item.color_code;
                            dbCacmpCont.dnc_flag = item.dnc_flag;
                            dbCacmpCont.contact_status = item.contact_status;
                            dbCacmpCont.email_thread = item.email_thread;
                        }
                        else
                        {
                            // Unmatched contacts are not attached to this context; they are only
                            // collected for the caller to insert.
                            leftList.Add(item); //  add left contacts to save in local db
                        }
                    }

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
                        logger.Info("Exception in CampaignContactsManager Calss UpdateAll method : \r\n" + e);
                    }

                }
            }
            catch (Exception e)
            {
                logger.Info("Exception in CampaignContactsManager Calss UpdateAll method : \r\n" + e);
            }
            // The list is returned even after a failure. If an exception stops the loop partway,
            // it holds only the unmatched contacts seen before that point.
            return leftList;
        }

        /// <summary>
        /// This returns the matching rows themselves, those with sync_status "2" or "-1", as a
        /// list. ToList loads them before the context is disposed. On failure it returns null, not
        /// an empty list.
        /// </summary>
        public List<campaign_contact> GetUnsyncedCount()
        {
            try
            {
                using (EvvavexDbContext db = new EvvavexDbContext())
                {
                    return db.CampaignContacts.Where(t => t.sync_status == "2" || t.sync_status == "-1").ToList();
                }
            }
            catch(Exception e)
            {
                logger.Info("Exception in CampaignContactsManager Calss GetById method : \r\n" + e);
                return null;
            }
        }
    }
}
