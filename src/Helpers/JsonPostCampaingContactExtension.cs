/*
 * Builds the payload for posting campaign contacts. ToJsonPostCampaignContact stamps the current
 * campaign uid from PluginManager and the member id from Utility.UserInfo, then hands the query to
 * ToJSONContactData, which enumerates it, running the query at that point and turning each row
 * into a ContactData. Dates become UTC text ending in Z, nulls stay null, and the other fields are
 * copied one to one.
 */
using Evvavex.Core.BusinessLogic;
using Evvavex.Core.Domain;
using Evvavex.Core.JSON;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Utility = Evvavex.Core.Utility;
namespace Evvavex.Core.Helpers
{
    public static class JsonPostCampaingContactExtension
    {
        /// <summary>
        /// Extension on a contact query; the returned object is only filled here and nothing is
        /// sent.
        /// </summary>
        public static JsonPostCampaignContact ToJsonPostCampaignContact(this IQueryable<campaign_contact> contacts)
        {
            JsonPostCampaignContact jp = new JsonPostCampaignContact();
            jp.CampaignContactStatusObject = new JsonCampaignContactDetailResponse();
            // The campaign uid comes from PluginManager, not from the contacts, so callers should
            // pass contacts of the current campaign.
            jp.CampaignContactStatusObject.campaign_uid = PluginManager.Instance.CampUID;
            // UserInfo must be set before this call, or reading MemberId throws.
            jp.CampaignContactStatusObject.member_id = Utility.UserInfo.MemberId.ToString();
            jp.CampaignContactStatusObject.ContactsDataStatus = ToJSONContactData(contacts);

            return jp;
        }

      


        /// <summary>
        /// Dates from initial contact through the eleventh follow-up are converted from local to
        /// UTC and written as "yyyy-MM-ddTHH:mm:ss" plus "Z"; a local 09:30 at UTC+5:30 becomes
        /// "…T04:00:00Z". Bounce, response and lead-generated dates are converted to UTC the same
        /// way. Missing created_at or updated_at are filled with the current local time.
        /// </summary>
        private static List<ContactData> ToJSONContactData(this IQueryable<campaign_contact> contacts)
        {
            // Enumerating the IQueryable runs the query here; no matching rows gives an empty
            // list, not null.
            List<ContactData> cList = new List<ContactData>();
            foreach (var c in contacts)
            {
                // For the twelve step dates the value is formatted as text and parsed back, so it
                // loses its DateTimeKind and ToUniversalTime always treats it as local; bounce,
                // response_date and lead_generated_at call ToUniversalTime on the value directly,
                // so a value already marked Utc is left unshifted. Sub-second parts vanish in the
                // text round trip, which the "s" format drops anyway. created_at and updated_at
                // stay DateTime values in local time.
                cList.Add(new ContactData
                {
                    campaign_contact_uid = c.campaign_contact_uid,
                    email = c.email,
                    from_email = c.from_email,
                    alternate_email = c.alternate_email,
                    lead_status_value = c.lead_status_value,
                    initial_contact = c.initial_contact == null ? null : Convert.ToDateTime(c.initial_contact.ToString()).ToUniversalTime().ToString("s") + "Z",
                    first_followup = c.first_followup == null ? null : Convert.ToDateTime(c.first_followup.ToString()).ToUniversalTime().ToString("s") + "Z",
                    second_followup = (c.second_followup == null) ? null : Convert.ToDateTime(c.second_followup.ToString()).ToUniversalTime().ToString("s") + "Z",
                    third_followup = (c.third_followup == null) ? null : Convert.ToDateTime(c.third_followup.ToString()).ToUniversalTime().ToString("s") + "Z",
                    fourth_followup = c.fourth_followup == null ? null : Convert.ToDateTime(c.fourth_followup.ToString()).ToUniversalTime().ToString("s") + "Z",
                    fifth_followup = c.fifth_followup == null ? null : Convert.ToDateTime(c.fifth_followup.ToString()).ToUniversalTime().ToString("s") + "Z",
                    sixth_followup = c.sixth_followup == null ? null : Convert.ToDateTime(c.sixth_followup.ToString()).ToUniversalTime().ToString("s") + "Z",
                    seventh_followup = c.seventh_followup == null ? null : Convert.ToDateTime(c.seventh_followup.ToString()).ToUniversalTime().ToString("s") + "Z",
                    eighth_followup = c.eighth_followup == null ? null : Convert.ToDateTime(c.eighth_followup.ToString()).ToUniversalTime().ToString("s") + "Z",
                    ninth_followup = c.ninth_followup == null ? null : Convert.ToDateTime(c.ninth_followup.ToString()).ToUniversalTime().ToString("s") + "Z",
                    tenth_followup = c.tenth_followup == null ? null : Convert.ToDateTime(c.tenth_followup.ToString()).ToUniversalTime().ToString("s") + "Z",
                    eleventh_followup = c.eleventh_followup == null ? null : Convert.ToDateTime(c.eleventh_followup.ToString()).ToUniversalTime().ToString("s") + "Z",
                    bounce = c.bounce == null ? null : c.bounce.Value.ToUniversalTime().ToString("s") + "Z",
                    response_date = c.response_date == null ? null : c.response_date.Value.ToUniversalTime().ToString("s")+"Z",
                    first_reponse = c.first_response,
                    second_reponse = c.second_response,
                    local_uid = c.local_uid,
                    created_at = (c.created_at == null) ? System.DateTime.Now : c.created_at.Value,
                    updated_at = (c.updated_at == null) ? System.DateTime.Now : c.updated_at.Value,
                    assigned_to=c.assigned_to,
                    lead_summary_token=c.lead_summary_token,
                    lead_generated_at = c.lead_generated_at == null ? null : c.lead_generated_at.Value.ToUniversalTime().ToString("s") + "Z",
                    color_code=c.color_code,
                    dnc_flag=c.dnc_flag,
                    contact_status = c.contact_status,
                    campaigner = c.campaigner,
                    email_thread = c.email_thread
                });
            }
            // The list keeps the query's enumeration order; no sort is applied here.
            return cList;

        }
    }
}
