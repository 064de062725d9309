using NHibernate;
using NHibernate.Cfg;

namespace BRATALOR.SystemWebComponent
{
    /// <summary>
    /// Holds the NHibernate session factory of the hosting site, built once from the
    /// hibernate-configuration section of the site's configuration file and the mappings shipped
    /// in this assembly.
    /// </summary>
    public class XFMainApplication
    {
        private static XFMainApplication instance = null;
        private static readonly object instanceLock = new object();

        private ISessionFactory hibSessions;

        public static XFMainApplication Instance
        {
            get
            {
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        instance = new XFMainApplication();
                    }
                    return instance;
                }
            }
        }

        private XFMainApplication()
        {
            Configuration cfg = new Configuration().Configure();
            cfg.AddAssembly(typeof(XFMainApplication).Assembly);
            hibSessions = cfg.BuildSessionFactory();
        }

        public ISessionFactory HibSessions
        {
            get { return hibSessions; }
        }
    }
}
