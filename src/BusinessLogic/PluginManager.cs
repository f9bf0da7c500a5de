namespace Evvavex.Core.BusinessLogic
{
    /// <summary>
    /// The campaign the add-in is working on: its server uid and the connection string of its
    /// local database. One shared instance serves the whole process.
    /// </summary>
    public class PluginManager
    {
        private static readonly PluginManager instance = new PluginManager();

        public static PluginManager Instance
        {
            get { return instance; }
        }

        public string CampUID { get; set; }

        public string ConectionString { get; set; }
    }
}
