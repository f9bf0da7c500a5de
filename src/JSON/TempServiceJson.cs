/*
 * Newtonsoft.Json binding shapes for the server's campaign, contact, draft and sync payloads.
 * JsonCampaignObject unwraps a "data" array of JsonCampaign, and each campaign nests one JsonLqp
 * and a list of JsonDnc entries. JsonPostCampaignContact unwraps "data" into a
 * JsonCampaignContactDetailResponse, whose "contacts_data" array becomes ContactData rows.
 * ContactData also carries Entity Framework attributes (Key, StringLength, Required, ForeignKey,
 * Index), so it serves both as a JSON shape and as a mapped entity. JsonSyncCampResponse pairs
 * server contact ids with local ids after a sync.
 */
using Evvavex.Core.Domain;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Evvavex.Core.JSON
{
    #region Campaign objects
    /// <summary>
    /// Revenue bounds are doubles, but team_size, bed_count and aum stay raw strings, so any
    /// numeric use has to parse them first.
    /// </summary>
    public class JsonLqp
    {
        public string solution_market { get; set; }
        public string pseudo_name { get; set; }
        public int campaignID { get; set; }
        public double revenue_max { get; set; }
        public string industry_name { get; set; }
        public double revenue_min { get; set; }
        public string department_name { get; set; }
        public string region_name { get; set; }
        public string target_list { get; set; }
        public int lqp_id { get; set; }
        public string lqp_titles { get; set; }
        public string domain_name { get; set; }
        public string team_size { get; set; }
        public string bed_count { get; set; }
        public string aum { get; set; }
        public string country_name { get; set; }
        public string state_name { get; set; }
        public string sub_domain_name { get; set; }
    }
    /// <summary>
    /// Entries here arrive through JsonCampaign.dnc, one per company or contact record.
    /// </summary>
    public class JsonDnc
    {
        public string company_name { get; set; }
        public string website { get; set; }
        public string contact_name { get; set; }
        public string email { get; set; }
        public string website_domain { get; set; }
    }
    public class JsonCampaign
    {
        public string created_by { get; set; }
        public int lead_count { get; set; }
        public int researcher_target { get; set; }
        public int bounce_count { get; set; }
        /// <summary>
        /// Newtonsoft leaves this null, not empty, when the payload omits "dnc", so callers must
        /// null-check before iterating.
        /// </summary>
        public List<JsonDnc> dnc { get; set; }
        public JsonLqp lqp { get; set; }
        public int weekly_mail_sent { get; set; }
        public int today_mail_sent { get; set; }
        public string campaign_status { get; set; }
        /// <summary>
        /// The launch date is kept as the server's text and is never parsed into a DateTime here.
        /// </summary>
        public string launch_date { get; set; }
        public int campaigner_target { get; set; }
        public string campaign_uid { get; set; }
        public string updated_by { get; set; }
        public int negative_count { get; set; }
        public int weekly_campaigner_target { get; set; }
        public string account_name { get; set; }
        public string campaign_name { get; set; }
        public int cold_count { get; set; }
        public int mail_sent { get; set; }
        public int hot_count { get; set; }
        public int accepted_count { get; set; }
    }
    public class JsonCampaignObject
    {
        /// <summary>
        /// Maps the server's "data" key onto Campaigns; success binds by its own name.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("data")]
        public List<JsonCampaign> Campaigns { get; set; }
        public bool success { get; set; }
    }
    #endregion
    #region PostCampaignContact
    public class ContactData
    {
        public DateTime created_at { get; set; }

        public DateTime updated_at { get; set; }

        /// <summary>
        /// The long id is the entity key, separate from both local_uid and campaign_contact_uid.
        /// </summary>
        [Key]
        public long id { get; set; }
        [StringLength(200)]
        public string first_name { get; set; }
        [StringLength(200)]
        public string last_name { get; set; }
        
        [StringLength(200)]
        public string email { get; set; }
        [StringLength(200)]
        public string alternate_email { get; set; }
        [StringLength(30)]
        public string contact_number { get; set; }
        public int created_by { get; set; }
        public int updated_by { get; set; }

        /// <summary>
        /// ForeignKey names campaign_id, tying this navigation property to the scalar column
        /// declared just below. Being virtual lets Entity Framework substitute a lazy-loading
        /// proxy.
        /// </summary>
        [ForeignKey("campaign_id")]
        public virtual campaign campaign { get; set; }
        public long campaign_id { get; set; }


        /// <summary>
        /// A unique index, so two stored contacts cannot share the same local_uid value.
        /// </summary>
        [Index(IsUnique = true)]
        public string local_uid { get; set; }
        public string color_code { get; set; }
        public long soft_delete { get; set; }
        public int sync_status { get; set; }

        #region FOLLOW_UP

        [StringLength(100)]
        public string from_email { get; set; }
        public string first_followup { get; set; }
        public string second_followup { get; set; }
        public string third_followup { get; set; }
        public string fourth_followup { get; set; }
        public string fifth_followup { get; set; }
        public string sixth_followup { get; set; }
        public string seventh_followup { get; set; }
        public string eighth_followup { get; set; }
        public string ninth_followup { get; set; }
        public string tenth_followup { get; set; }
        public string eleventh_followup { get; set; }
        #endregion

        public string bounce { get; set; }
        public string campaigner { get; set; }

        /// <summary>
        /// Int32.MaxValue as the limit effectively leaves response text uncapped, unlike the
        /// 200-character name and email fields.
        /// </summary>
        [StringLength(Int32.MaxValue)]
        public string first_response { get; set; }

        [StringLength(Int32.MaxValue)]
        public string second_response { get; set; }

        /// <summary>
        /// The 20-character cap fits every inbox label in Constants; the longest, "Upcoming
        /// Meeting", is 16. Newtonsoft ignores these DataAnnotations, so they are only checked by
        /// validation or Entity Framework, not while deserializing.
        /// </summary>
        [StringLength(20)]
        [Required]
        public string lead_status_value { get; set; }
        
        /// <summary>
        /// Required with a 10-character cap; an entity saved without a draft value fails
        /// validation.
        /// </summary>
        [StringLength(10)]
        [Required]
        public string draft { get; set; }

        public string campaign_contact_uid { get; set; }
        public string draft_UID { get; set; }

        /// <summary>
        /// This is a separate property from second_response, and each binds only its own JSON key.
        /// </summary>
        public string second_reponse { get; set; }

        public string first_reponse { get; set; }

        /// <summary>
        /// Dates here and in lead_generated_at stay strings, unlike created_at and updated_at,
        /// which bind as DateTime.
        /// </summary>
        public string response_date { get; set; }
        public string initial_contact { get; set; }
        public string assigned_to { get; set; }
        public string lead_summary_token { get; set; }
        public string lead_generated_at { get; set; }
        public int dnc_flag { get; set; }
        public string contact_status { get; set; }
        public string email_thread { get; set; }
    }
    public class JsonCampaignContactDetailResponse
    {
        /// <summary>
        /// Maps "contacts_data" onto ContactsDataStatus.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("contacts_data")]
        public List<ContactData> ContactsDataStatus { get; set; }
        public string campaign_uid { get; set; }
        public string member_id { get; set; }
    }
    public class JsonDraftObject
    {
        [Newtonsoft.Json.JsonProperty("data")]
        public List<Evvavex.Core.Domain.draft> Drafts { get; set; }
    }
    public class JsonPostCampaignContact
    {
        [Newtonsoft.Json.JsonProperty("data")]
        public JsonCampaignContactDetailResponse CampaignContactStatusObject { get; set; }
    }
    #endregion
    /// <summary>
    /// success is a string here, not a bool, so it carries whatever text the server sends.
    /// </summary>
    public class ContactUID
    {
        public string campaign_contact_uid { get; set; }
        public string local_UID { get; set; }
        public string success { get; set; }
    }
    /// <summary>
    /// Each ContactUID pairs a server campaign_contact_uid with a local_UID. ContactData carries
    /// matching campaign_contact_uid and local_uid fields.
    /// </summary>
    public class JsonSyncCampResponse
    {
        public string employee_id { get; set; }
        public string campaign_UID { get; set; }
        /// <summary>
        /// Maps "data" onto ContactUIDs.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("data")]
        public List<ContactUID> ContactUIDs { get; set; }
    }
}
