/*
 * Static helpers shared across the plugin. The static constructor reads ApiBase and PluginVersion
 * from app settings before any member is used, and PluginVersion is part of every data and log
 * folder path, so each version gets its own folder tree under local application data.
 * GetSQLLiteFile hands out a per-campaign SQLite connection string, creating the file from a
 * template when needed, and shares OUTLOOK_COUNTER with GenerateUniqueLocalContactUID so new local
 * ids continue past stored ones. Each method catches exceptions, logs them and returns null
 * instead of throwing.
 */
using log4net;
using Evvavex.Core.Domain;
using System;
using System.Reflection;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Evvavex.Core.BusinessLogic;

using Evvavex.Core.Model;
using Evvavex.Core.JSON;
using System.Security.Cryptography;
using log2 = log4net.Config;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data.SQLite;
using System.Data.Entity;

namespace Evvavex.Core
{
    public class Utility
    {
        /// <summary>
        /// Seed for local contact ids; the first id handed out is Outlook1001. GetSQLLiteFile raises
        /// it to the highest id already stored in an existing campaign database, so ids go on from
        /// there after a restart.
        /// </summary>
        public static int OUTLOOK_COUNTER = 1000;

        public static string PluginVersion = string.Empty;
        public static string ApiBase 
        {
            get;
            internal set;
        }
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public static Model.User UserInfo
        {
            get;
            set;
        }
        /// <summary>
        /// Reflects the last GetSQLLiteFile call only: false when the campaign file was just copied
        /// from the template, true when it already existed.
        /// </summary>
        public static bool IsSQLSchemaExist
        {
            get;
            private set;
        }
        /// <summary>
        /// A missing app setting leaves the value null; string concatenation then treats
        /// PluginVersion as empty, so folder paths lose the version segment.
        /// </summary>
        static Utility()
        {
            try
            {
                ApiBase = ConfigurationManager.AppSettings["ApiBase"];
                PluginVersion = ConfigurationManager.AppSettings["PluginVersion"];
                logger.Info(string.Format("API Base: {0}", ApiBase));
            }
            catch (System.Exception ex)
            {
                logger.Info("Exception in Utility Calss Utility method : \r\n" + ex);
            }
        }
        public static string GetSQLLiteFile(string campaignId)
        {
            try
            {
                logger.Info(@"KKKKKKKKKKKKKKKKKKKKKKKKKKKKKKKKK GetSQLLiteFile KKKKKKKKKKKKKKKKKKKKKKKKKKK");
                logger.Info("IsSQLSchemaExist : " + IsSQLSchemaExist.ToString());
                logger.Info("IsSQLSchemaExist campaignId : " + campaignId);
                logger.Info(@"KKKKKKKKKKKKKKKKKKKKKKKKKKKKKKKKK GetSQLLiteFile KKKKKKKKKKKKKKKKKKKKKKKKKKK");
                // Campaign id 42 gives 42.sqlite3 in the SQLite folder; a null folder makes
                // Path.Combine throw, and the catch returns null.
                string dbFile = Path.Combine(GetSQLLiteFolder(), string.Format("{0}.sqlite3", campaignId));
                if (!File.Exists(dbFile))
                {
                    string CopyFrom = GetInstallFolder() + @"\Schema.db";                  
                    IsSQLSchemaExist = false;
                    // File.Copy without overwrite; it is reached only when the target file does
                    // not exist.
                    File.Copy(CopyFrom, dbFile);
                }
                else
                {
                    IsSQLSchemaExist = true;
                    using (var connection = new SQLiteConnection(string.Format("data source={0}", dbFile)))
                    using (var command = new SQLiteCommand("SELECT max(CAST(substr(local_uid, @start) AS INTEGER)) FROM campaign_contacts WHERE local_uid LIKE @prefix", connection))
                    {
                        // "Outlook".Length + 1 = 8, and SQLite's substr is 1-based, so
                        // "Outlook1234" yields "1234", cast to 1234; max over no matching rows is
                        // NULL, which arrives as DBNull.
                        command.Parameters.AddWithValue("@start", "Outlook".Length + 1);
                        command.Parameters.AddWithValue("@prefix", "Outlook%");
                        connection.Open();
                        object stored = command.ExecuteScalar();
                        // Math.Max never lowers the counter: with a stored max of 1200 the counter
                        // becomes 1200 and the next id is Outlook1201; a stored number beyond
                        // Int32 range makes Convert throw and the method return null.
                        if (stored != DBNull.Value)
                            OUTLOOK_COUNTER = Math.Max(OUTLOOK_COUNTER, Convert.ToInt32(stored));
                    }
                }

                // Same format as the connection string opened above.
                return string.Format("data source={0}", dbFile);
            }
            catch (System.Exception ex)
            {
                logger.Info("Exception in Utility Calss GetSQLLiteFile method : \r\n" + ex);
                return null;
            }
        }

        public static string GetInstallFolder()
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                // CodeBase is a file URI; LocalPath turns it into a file system path whose
                // directory is returned.
                Uri currentAssemblyUri = new Uri(assembly.CodeBase);
                return Path.GetDirectoryName(currentAssemblyUri.LocalPath);
            }
            catch (System.Exception ex)
            {
                logger.Info("Exception in Utility Calss GetInstallFolder method : \r\n" + ex);
                return null;
            }
        }
        private static string GetSQLLiteFolder()
        {
            try
            {
                // Created on first use, under the plugin's folder in local application data and
                // per PluginVersion.
                string dbFolder = GetAppDataFolder() + "\\CaltevelOutlook\\" + PluginVersion;
                dbFolder += "\\SQLLiteFiles";
                if (!Directory.Exists(dbFolder))
                {
                    Directory.CreateDirectory(dbFolder);
                }

                return dbFolder;
            }
            catch (System.Exception ex)
            {
                logger.Info("Exception in Utility Calss GetSQLLiteFolder method : \r\n" + ex);
                return null;
            }
        }

        private static string GetAppDataFolder()
        {
            try
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }
            catch (System.Exception ex)
            {
                logger.Info("Exception in Utility Calss GetAppDataFolder method : \r\n" + ex);
                return null;
            }
        }

        public static string GenerateUniqueLocalContactUID()
        {
            try
            {
                // The counter is static and held in memory only; each call raises it by one and
                // nothing is written to the database here.
                OUTLOOK_COUNTER++;
                return string.Format("Outlook{0}", OUTLOOK_COUNTER);
            }
            catch (System.Exception ex)
            {
                logger.Info("Exception in Utility Calss ParseLqps method : \r\n" + ex);
                return null;
            }
        }
        public static string GetLogFolder()
        {
            try
            {
                // Only builds the path; Logger.Setup creates the folder.
                string logFolder = GetAppDataFolder() + "\\CaltevelOutlook\\" + PluginVersion;
                return logFolder + "\\LogData";
            }
            catch (System.Exception ex)
            {
                logger.Info("Exception in Utility Calss GetLogFolder method : \r\n" + ex);
                return null;
            }
        }
    }
}
