using NHibernate;

namespace BRATALOR.SystemWebComponent.DataAccess
{
    /// <summary>
    /// Base of the NHibernate data access classes: GetSession opens the session that a method
    /// uses and closes.
    /// </summary>
    public class HibDaoBase
    {
        protected ISessionFactory sessionFactory;
        protected ISession session;

        public HibDaoBase(ISessionFactory mSessionFactory)
        {
            sessionFactory = mSessionFactory;
        }

        protected void GetSession()
        {
            session = sessionFactory.OpenSession();
        }
    }
}
