/*
 * Maps a row of the "dnc" table recording a website, its domain, a contact name, email and company
 * name against one campaign; campaign.dncs is the parent side.
 */
namespace Evvavex.Core.Domain
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("dnc")]
    public class dnc
    {
        public long id { get; set; }
        public System.DateTime created_at { get; set; }
        public System.DateTime updated_at { get; set; }
        [StringLength(255)]
        public string website { get; set; }
        [StringLength(255)]
        public string contact_name { get; set; }
        [StringLength(255)]
        public string email { get; set; }
        public long campaign_id { get; set; }
        [StringLength(600)]
        public string company_name { get; set; }
    
        public virtual campaign campaign { get; set; }
        /// <summary>
        /// Kept apart from website, both capped at 255 characters.
        /// </summary>
        [StringLength(255)]
        public string website_domain { get;set;}
    }
}
