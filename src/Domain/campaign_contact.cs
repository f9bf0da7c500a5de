/*
 * Maps one contact of a campaign in "campaign_contacts": addresses, the date of the initial mail
 * and of up to eleven follow-ups, bounce and response data, lead, colour, status and sync fields,
 * and campaign_id with its campaign reference. The date and text fields feed the upload payload
 * built in JsonPostCampaingContactExtension. campaign_contact_entrys, declared after it, is a
 * plain class with no table or key attributes.
 */
namespace Evvavex.Core.Domain
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("campaign_contacts")]
    public class campaign_contact
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
      
        public long id { get; set; }
        /// <summary>
        /// Nullable; when empty, the upload payload substitutes the current local time.
        /// </summary>
        public Nullable<System.DateTime> created_at { get; set; }
        public Nullable<System.DateTime> updated_at { get; set; }
        [StringLength(200)]
        public string from_email { get; set; }
        [StringLength(200)]
        public string alternate_email { get; set; }
        /// <summary>
        /// Twelve nullable dates, the initial contact then eleven follow-ups, the same count as the
        /// text columns of draft; a null date is sent as null in the payload.
        /// </summary>
        public Nullable<System.DateTime> initial_contact { get; set; }
        public Nullable<System.DateTime> first_followup { get; set; }
        public Nullable<System.DateTime> second_followup { get; set; }
        public Nullable<System.DateTime> third_followup { get; set; }
        public Nullable<System.DateTime> fourth_followup { get; set; }
        public Nullable<System.DateTime> fifth_followup { get; set; }
        public Nullable<System.DateTime> sixth_followup { get; set; }
        public Nullable<System.DateTime> seventh_followup { get; set; }
        public Nullable<System.DateTime> eighth_followup { get; set; }
        public Nullable<System.DateTime> ninth_followup { get; set; }
        public Nullable<System.DateTime> tenth_followup { get; set; }
        public Nullable<System.DateTime> eleventh_followup { get; set; }
        public Nullable<System.DateTime> bounce { get; set; }
        public string campaigner { get; set; }
        /// <summary>
        /// Int32.MaxValue means no practical length limit.
        /// </summary>
        [StringLength(Int32.MaxValue)]
        public string first_response { get; set; }
        [StringLength(Int32.MaxValue)]
        public string second_response { get; set; }
        [StringLength(20)]
        public string lead_status_value { get; set; }
        [StringLength(20)]
        public string campaign_contact_uid { get; set; }
        [StringLength(200)]
        public string email { get; set; }
        /// <summary>
        /// At most 15 characters; ids from Utility.GenerateUniqueLocalContactUID are "Outlook" plus
        /// the counter, so the 7 letters leave room for a number of up to 8 digits, as in
        /// Outlook1001.
        /// </summary>
        [StringLength(15)]
        public string local_uid { get; set; }
        public Nullable<System.DateTime> response_date { get; set; }
        /// <summary>
        /// Foreign key to campaign.id, paired with the campaign navigation property below.
        /// </summary>
        public long campaign_id { get; set; }
    
        public virtual campaign campaign { get; set; }
        [StringLength(200)]
        public string assigned_to {get;set;}
        [StringLength(200)]
        public string lead_summary_token { get; set; }
        public Nullable<System.DateTime> lead_generated_at { get; set; }
        public string color_code { get; set; }
        public int dnc_flag { get; set; }
        public string contact_status { get; set; }
        public string sync_status { get; set; }
        public string email_thread { get; set; }
    }






    /// <summary>
    /// Holds a contact's local and server uids next to folder, entry id and a flag; unlike the
    /// entities above it has no Table attribute and no navigation property.
    /// </summary>
    public  class campaign_contact_entrys
    {
        public long id { get; set; }
        public string campaign_contact_local_UID { get; set; }
        public string campaign_contact_uid { get; set; }
        public string folder_type { get; set; }
        public string folder { get; set; }
        public string entry_id { get; set; }
        public string email { get; set; }
        public int flag_status { get; set; }
        public Nullable<System.DateTime> created_at { get; set; }
        public Nullable<System.DateTime> updated_at { get; set; }
    }
}
