/*
 * Maps one row of the "campaign" table: identity, audit stamps, status, names, launch date,
 * targets and running mail and lead counters, plus the parent side of four one-to-many relations.
 * Each of campaign_contact, dnc, draft and lqp carries a campaign_id and a campaign reference that
 * point back here.
 */
namespace Evvavex.Core.Domain
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("campaign")]
    public class campaign
    {
        
        /// <summary>
        /// Starts every navigation collection as an empty HashSet, so child rows can be added to a
        /// new campaign before it has been saved, without null checks.
        /// </summary>
        public campaign()
        {
            this.campaign_contacts = new HashSet<campaign_contact>();
            this.dncs = new HashSet<dnc>();
            this.drafts = new HashSet< draft>();
            this.lqps = new HashSet<lqp>();
        }
    
        /// <summary>
        /// Identity column: the database assigns the value on insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long id { get; set; }
        public System.DateTime created_at { get; set; }
        public System.DateTime updated_at { get; set; }
        [Required]
        [StringLength(20)]
        public string status { get; set; }
        public System.DateTime launch_date { get; set; }
        [Required]
        [StringLength(100)]
        public string created_by { get; set; }
        [Required]
        [StringLength(100)]
        public string updated_by { get; set; }
        /// <summary>
        /// Required but given no length limit, unlike the other required strings.
        /// </summary>
        [Required]
        public string campaign_uid { get; set; }
        [Required]
        [StringLength(500)]
        public string account_name { get; set; }
        public long bounce_count { get; set; }
        [Required]
        [StringLength(500)]
        public string campaign_name { get; set; }
        public long campaigner_target { get; set; }
        public long hot_count { get; set; }
        public long accepted_count { get; set; }
        public long cold_count { get; set; }
        public long mail_sent { get; set; }
        public long lead_count { get; set; }
        public long negative_count { get; set; }
        public long researcher_target { get; set; }
        public long weekly_campaigner_target { get; set; }
        public long today_mail_sent { get; set; }
        public long weekly_mail_sent { get; set; }
    
        /// <summary>
        /// Virtual navigation collections; the matching child rows link back through their
        /// campaign_id.
        /// </summary>
        public virtual ICollection<campaign_contact> campaign_contacts { get; set; }
        public virtual ICollection<dnc> dncs { get; set; }
        public virtual ICollection< draft> drafts { get; set; }
        public virtual ICollection<lqp> lqps { get; set; }
    }
}
