/*
 * Maps a campaign's row in the "draft" table: unlimited-length text for the initial mail and
 * eleven follow-ups, the same count as the dated steps on campaign_contact, linked to the campaign
 * through campaign_id.
 */
namespace Evvavex.Core.Domain
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("draft")]
    public class draft
    {
        /// <summary>
        /// No Key attribute here, unlike campaign and campaign_contact.
        /// </summary>
        public long id { get; set; }
        public System.DateTime created_at { get; set; }
        public System.DateTime updated_at { get; set; }
        [StringLength(Int32.MaxValue)]
        public string initial_draft { get; set; }
        /// <summary>
        /// Column names here use follow_up while campaign_contact uses followup, so code pairing
        /// the two must map the names by hand.
        /// </summary>
        [StringLength(Int32.MaxValue)]
        public string first_follow_up { get; set; }
        [StringLength(Int32.MaxValue)]
        public string second_follow_up { get; set; }
        [StringLength(Int32.MaxValue)]
        public string third_follow_up { get; set; }
        [StringLength(Int32.MaxValue)]
        public string fourth_follow_up { get; set; }
        [StringLength(Int32.MaxValue)]
        public string fifth_follow_up { get; set; }
        [StringLength(Int32.MaxValue)]
        public string sixth_follow_up { get; set; }
        [StringLength(Int32.MaxValue)]
        public string seventh_follow_up { get; set; }
        [StringLength(Int32.MaxValue)]
        public string eighth_follow_up { get; set; }
        [StringLength(Int32.MaxValue)]
        public string ninth_follow_up { get; set; }
        [StringLength(Int32.MaxValue)]
        public string tenth_follow_up { get; set; }
        [StringLength(Int32.MaxValue)]
        public string eleventh_follow_up { get; set; }
        /// <summary>
        /// Foreign key to campaign.id; campaign.drafts holds the reverse side.
        /// </summary>
        public long campaign_id { get; set; }
    
        public virtual campaign campaign { get; set; }
    }
}
