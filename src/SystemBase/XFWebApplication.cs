using System.Configuration;

namespace BRATALOR.SystemBase
{
    /// <summary>
    /// The settings of the hosting site, read once: the connection string of the CMS database is
    /// the one named "CMS" in the site's configuration file.
    /// </summary>
    public class XFWebApplication
    {
        private static XFWebApplication instance = null;

        private string connectionString = ConfigurationManager.ConnectionStrings["CMS"].ConnectionString;

        public static XFWebApplication Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new XFWebApplication();
                }
                return instance;
            }
        }

        public string ConnectionString
        {
            get { return connectionString; }
        }
    }
}
