/*
 * Configures log4net for the plugin: ensures the log folder exists, exposes its path as the global
 * DirPath property, then loads Log.config from the install folder or, if that file is absent, the
 * application's own config. Any failure is swallowed, so startup goes on without logging.
 */
using log4net;
using System;
using System.IO;
using System.Windows.Forms;

namespace Evvavex.Core.Helpers
{
    public class Logger
    {
        public static void Setup()
        {
            try
            {
                string configPath = Utility.GetInstallFolder() + @"\Log.config";
                string dirPath = Utility.GetLogFolder();
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }

                // Set before configuring, so a config that refers to DirPath finds it when
                // appenders are built.
                log4net.GlobalContext.Properties["DirPath"] = dirPath;

                if (File.Exists(configPath))
                {
                    log4net.Config.XmlConfigurator.Configure(new System.IO.FileInfo(configPath));
                }
                else
                {
                    log4net.Config.XmlConfigurator.Configure();
                }

            }
            catch (Exception)
            {

            }

        }


    }
}
