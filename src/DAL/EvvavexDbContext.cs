/*
 * Entity Framework context over a SQLite database whose connection string is read from the plugin
 * manager each time a context is created. It exposes sets for campaigns, their contacts, dnc and
 * lqp rows, drafts and contact entry records. OnModelCreating maps the text columns as non-Unicode
 * and ties each campaign to its contacts, dnc, draft and lqp rows through a required campaign_id
 * foreign key. Each context opens its own connection, so callers create and dispose contexts per
 * operation.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.SQLite;
using System.Data.Entity.ModelConfiguration.Conventions;
using Evvavex.Core.Domain;
using Evvavex.Core.BusinessLogic;
using System.Data.Common;
using System.Reflection;
using log4net;

namespace Evvavex.Core.DAL
{
    public class EvvavexDbContext : DbContext
    {
         /// <summary>
         /// One logger per class, named after the declaring type found through reflection so the
         /// name follows the class.
         /// </summary>
         private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The true argument hands ownership of the new SQLiteConnection to the context, so
        /// disposing the context also disposes the connection; the connection string is read once
        /// here, so a change in the plugin manager affects only contexts created afterwards.
        /// </summary>
        public EvvavexDbContext():base(new System.Data.SQLite.SQLiteConnection(){ConnectionString=BusinessLogic.PluginManager.Instance.ConectionString},true)
        { }

        public virtual DbSet<Domain.campaign> Campaigns { get; set; }
        public virtual DbSet<Domain.campaign_contact> CampaignContacts { get; set; }
        public virtual DbSet<Domain.dnc> DNCs { get; set; }
        public virtual DbSet<Domain.lqp> Lqps { get; set; }
        public virtual DbSet<Domain.draft> Drafts { get; set; }
        public virtual DbSet<Domain.campaign_contact_entrys> CampContEntry { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            try
            {


                // IsUnicode(false) maps the property as a non-Unicode string column in the model,
                // and every such call below does the same for its own property.
                modelBuilder.Entity<campaign>()
                    .Property(e => e.status)
                    .IsUnicode(false);

                modelBuilder.Entity<campaign>()
                    .Property(e => e.created_by)
                    .IsUnicode(false);

                modelBuilder.Entity<campaign>()
                    .Property(e => e.updated_by)
                    .IsUnicode(false);

                modelBuilder.Entity<campaign>()
                    .Property(e => e.campaign_uid)
                    .IsUnicode(false);

                modelBuilder.Entity<campaign>()
                    .Property(e => e.account_name)
                    .IsUnicode(false);

                modelBuilder.Entity<campaign>()
                    .Property(e => e.campaign_name)
                    .IsUnicode(false);

                // Each campaign_contact must reference a campaign through campaign_id; with
                // cascade delete off, deleting a campaign does not remove its contacts, and the
                // same holds for the dnc, draft and lqp relationships that follow.
                modelBuilder.Entity<campaign>()
                    .HasMany(e => e.campaign_contacts)
                    .WithRequired(e => e.campaign)
                    .HasForeignKey(e => e.campaign_id)
                    .WillCascadeOnDelete(false);

                modelBuilder.Entity<campaign>()
                    .HasMany(e => e.dncs)
                    .WithRequired(e => e.campaign)
                    .HasForeignKey(e => e.campaign_id)
                    .WillCascadeOnDelete(false);

                modelBuilder.Entity<campaign>()
                    .HasMany(e => e.drafts)
                    .WithRequired(e => e.campaign)
                    .HasForeignKey(e => e.campaign_id)
                    .WillCascadeOnDelete(false);

                modelBuilder.Entity<campaign>()
                    .HasMany(e => e.lqps)
                    .WithRequired(e => e.campaign)
                    .HasForeignKey(e => e.campaign_id)
                    .WillCascadeOnDelete(false);

                modelBuilder.Entity<campaign_contact>()
                    .Property(e => e.from_email)
                    .IsUnicode(false);

                modelBuilder.Entity<campaign_contact>()
                    .Property(e => e.lead_status_value)
                    .IsUnicode(false);

                modelBuilder.Entity<campaign_contact>()
                    .Property(e => e.campaign_contact_uid)
                    .IsUnicode(false);

                modelBuilder.Entity<campaign_contact>()
                    .Property(e => e.email)
                    .IsUnicode(false);

                modelBuilder.Entity<campaign_contact>()
                    .Property(e => e.local_uid)
                    .IsUnicode(false);

                modelBuilder.Entity<dnc>()
                    .Property(e => e.website)
                    .IsUnicode(false);

                modelBuilder.Entity<dnc>()
                    .Property(e => e.website_domain)
                    .IsUnicode(false);

                modelBuilder.Entity<dnc>()
                    .Property(e => e.contact_name)
                    .IsUnicode(false);

                modelBuilder.Entity<dnc>()
                    .Property(e => e.email)
                    .IsUnicode(false);

                modelBuilder.Entity<dnc>()
                    .Property(e => e.company_name)
                    .IsUnicode(false);

                modelBuilder.Entity<lqp>()
                    .Property(e => e.pseudo_name)
                    .IsUnicode(false);
                modelBuilder.Entity<Domain.campaign_contact_entrys>()
                   .Property(e => e.campaign_contact_local_UID)
                   .IsUnicode(false);

            }
            catch (Exception ex)
            {
                // Exceptions are logged at Info level and not rethrown, so model building
                // continues with only the configuration applied before the failing call.
                logger.Info("Exception in EvvavexDbContext Calss OnModelCreating method : \r\n" + ex);
            }


        
        }
    }
}
