/*
 * Lets NHibernate treat an untyped IList of CMS_FieldLookup as a mapped bag. Instantiate and Wrap
 * give NHibernate a PersistentGenericBag<CMS_FieldLookup> bound to the session. GetElements,
 * Contains and IndexOf read the plain list through IEnumerable and IList, and ReplaceElements
 * copies one list's items into another.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NHibernate.Collection;
using NHibernate.Collection.Generic;
using NHibernate.Engine;
using NHibernate.Persister.Collection;
using NHibernate.UserTypes;
using BRATALOR.CMS.Model;

namespace BRATALOR.CMS.DataAccess
{
    /// <summary>
    /// Lets NHibernate fill the model's untyped IList collections of lookups
    /// (CMS_FieldDefinition.FieldLookups, CMS_FieldLookup.ChildNotes) as bags of CMS_FieldLookup.
    /// </summary>
    public class FieldLookupBagType : IUserCollectionType
    {
        public IPersistentCollection Instantiate(ISessionImplementor session, ICollectionPersister persister)
        {
            return new PersistentGenericBag<CMS_FieldLookup>(session);
        }

        public IPersistentCollection Wrap(ISessionImplementor session, object collection)
        {
            // Cast throws an InvalidCastException on the first element that is not a
            // CMS_FieldLookup, so a list that holds other objects cannot be wrapped.
            return new PersistentGenericBag<CMS_FieldLookup>(session, ((IEnumerable)collection).Cast<CMS_FieldLookup>());
        }

        public IEnumerable GetElements(object collection)
        {
            return (IEnumerable)collection;
        }

        public bool Contains(object collection, object entity)
        {
            return ((IList)collection).Contains(entity);
        }

        public object IndexOf(object collection, object entity)
        {
            return ((IList)collection).IndexOf(entity);
        }

        public object ReplaceElements(object original, object target, ICollectionPersister persister, object owner, IDictionary copyCache, ISessionImplementor session)
        {
            IList result = (IList)target;
            // Clearing first makes the target hold exactly the items of original, in their order,
            // rather than its old items followed by them.
            result.Clear();
            foreach (object item in (IEnumerable)original) result.Add(item);
            return result;
        }

        public object Instantiate(int anticipatedSize)
        {
            return new List<CMS_FieldLookup>();
        }
    }
}
