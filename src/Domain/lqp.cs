/*
 * Maps one lqp row of a campaign: free-text filters for solution market, region, industry,
 * department, titles, domain and sub-domain, country and state, a revenue range and size fields,
 * linked back through campaign_id. Unlike the other entities it has no Table attribute, so this
 * file does not fix its table name.
 */
namespace Evvavex.Core.Domain
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class lqp
    {
        
        public System.DateTime created_at { get; set; }
        public System.DateTime updated_at { get; set; }
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
      
        public long id { get; set; }
        [StringLength(Int32.MaxValue)]
        public string solution_market { get; set; }
        [StringLength(Int32.MaxValue)]
        public string region_name { get; set; }
        [StringLength(Int32.MaxValue)]
        public string industry_name { get; set; }
        [StringLength(Int32.MaxValue)]
        public string department_name { get; set; }
        [StringLength(Int32.MaxValue)]
        public string target_list { get; set; }
        /// <summary>
        /// Stored in a real column while the property is double.
        /// </summary>
        [Column(TypeName="real")]
        public double revenue_min { get; set; }
        [Column(TypeName="real")]
        public double revenue_max { get; set; }
        [StringLength(500)]
        public string pseudo_name { get; set; }
        public long campaign_id { get; set; }
    
        public virtual campaign campaign { get; set; }
        [StringLength(Int32.MaxValue)]
        public string lqp_titles { get; set; }
        [StringLength(Int32.MaxValue)]
        public string domain_name { get; set; }
        /// <summary>
        /// bed_count, team_size and aum are text of up to 500 characters, not numbers, so they sort
        /// and compare as strings in queries.
        /// </summary>
        [StringLength(500)]
        public string bed_count { get; set; }
        [StringLength(500)]
        public string team_size { get; set; }
        [StringLength(500)]
        public string aum { get; set; }
        public string country_name { get; set; }
        public string state_name { get; set; }
        public string sub_domain_name { get; set; }
    }
}
