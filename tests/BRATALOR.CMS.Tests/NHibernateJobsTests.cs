/*
 * Exercises FieldDefinitionDao and ResourceTreeDao against the database behind the shared
 * NHibernate session factory. Each test instance takes its own channel number, so rows it writes
 * can be queried apart from other tests and earlier runs. Small builders insert field definitions
 * and lookup trees, and Dump flattens a TreeSet into text so a whole tree can be compared in one
 * assertion. Rows are never removed afterwards, and the random start of the channel counter keeps
 * one run from meeting another's rows.
 */
using System;
using System.Collections;
using System.Linq;
using BRATALOR.CMS.DataAccess;
using BRATALOR.CMS.Model;
using BRATALOR.SystemWebComponent;
using BRATALOR.SystemWebComponent.DataAccess;
using BRATALOR.Utility.Tree;
using NHibernate;
using Xunit;

namespace BRATALOR.CMS.Tests
{
    /// <summary>FieldDefinitionDao and ResourceTreeDao through NHibernate on PostgreSQL.</summary>
    public class NHibernateJobsTests
    {
        /// <summary>
        /// One factory, taken from the application singleton, is shared by every test in the class
        /// and by the helper Save.
        /// </summary>
        private static readonly ISessionFactory Factory = XFMainApplication.Instance.HibSessions;
        /// <summary>
        /// The start is random between runs, from 500000 up to 599999, so channel numbers from an
        /// earlier run in the same database are unlikely to be hit again.
        /// </summary>
        private static int nextChannel = 500000 + new Random().Next(100000);
        private readonly FieldDefinitionDao dao = new FieldDefinitionDao(Factory);
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets the next number.
        /// Interlocked keeps the counter correct when tests run in parallel.
        /// </summary>
        private readonly int channel = System.Threading.Interlocked.Increment(ref nextChannel);

        /// <summary>
        /// Adds a single-line text-box definition in this test's channel and returns the id the dao
        /// assigns.
        /// </summary>
        private int AddDefinition(string column, int order)
        {
            return dao.AddFieldDefinition(new CMS_FieldDefinition
            {
                ChannelID = channel, FieldDbColumnName = column, FieldDisplayName = column,
                FieldDisplayTypeCode = "TEXTBOX_SL", FieldOrder = order, FieldSize = 20,
            });
        }

        /// <summary>
        /// ParentID 0 marks a top-level lookup, which is how AddLookupTree adds its root.
        /// LookupValue is set to the same text as LookupText.
        /// </summary>
        private int AddLookup(int definition, int parent, string text, int order)
        {
            return dao.AddFieldLookup(new CMS_FieldLookup
            {
                FieldDefinitionID = definition, ParentID = parent, LookupText = text, LookupValue = text, LookupOrder = order,
            });
        }

        /// <summary>root, below it b (order 2) and a (order 1), below a a1: the ids of root, b, a, a1.</summary>
        private int[] AddLookupTree(int definition)
        {
            // b is inserted before a, so b gets the smaller id while a has the smaller
            // LookupOrder. This lets the tests tell sorting by order apart from sorting by id.
            int root = AddLookup(definition, 0, "root", 0);
            int b = AddLookup(definition, root, "b", 2);
            int a = AddLookup(definition, root, "a", 1);
            return new[] { root, b, a, AddLookup(definition, a, "a1", 1) };
        }

        /// <summary>
        /// Builds the text recursively, with children in parentheses and separated by spaces. For
        /// example, root with children a (holding a1) and b gives "root(a(a1) b)".
        /// </summary>
        private static string Dump(TreeSetItem item)
        {
            return item.Text + (item.Children.Count == 0 ? "" : "(" + string.Join(" ", item.Children.Select(Dump)) + ")");
        }

        [Fact]
        public void FieldDefinitionsAreAddedReadInOrderUpdatedAndDeleted()
        {
            // Subject is inserted first but has FieldOrder 2, and Title is inserted second with
            // FieldOrder 1.
            int second = AddDefinition("Subject", 2);
            int first = AddDefinition("Title", 1);
            // Ids grow with insertion, so the Title-then-Subject order read below can only come
            // from FieldOrder.
            Assert.True(first > second);

            // The argument is a where clause as text, and it is passed to the dao unchanged.
            IList read = dao.GetFieldDefinition("where ChannelID=" + channel);
            Assert.Equal(new[] { "Title", "Subject" }, read.Cast<CMS_FieldDefinition>().Select(d => d.FieldDbColumnName));

            CMS_FieldDefinition title = (CMS_FieldDefinition)read[0];
            title.FieldDisplayName = "标题";
            dao.UpdateFieldDefinition(title);
            // The update is checked by reading the row again by its id, not by trusting the object
            // that was changed.
            Assert.Equal("标题", dao.GetFieldDefinition("where FieldDefinitionID=" + first).Cast<CMS_FieldDefinition>().Single().FieldDisplayName);

            dao.DeleteFieldDefinition("where FieldDefinitionID=" + second);
            // Deleting by a where clause leaves only the Title definition in the channel.
            Assert.Equal(new[] { first }, dao.GetFieldDefinition("where ChannelID=" + channel).Cast<CMS_FieldDefinition>().Select(d => d.FieldDefinitionID));
        }

        [Fact]
        public void LookupsAreAddedReadInParentAndOrderUpdatedAndDeletedWithThoseBelow()
        {
            int definition = AddDefinition("Classification", 1);
            int[] ids = AddLookupTree(definition);
            int root = ids[0], b = ids[1], a = ids[2], a1 = ids[3];
            Assert.True(a > b);

            IList read = dao.GetFieldLookup("where FieldDefinitionID=" + definition);
            // The expected order follows the parent and then LookupOrder. root has parent 0, then
            // a (order 1) and b (order 2) under root, then a1 under a. Id order would give root,
            // b, a, a1.
            Assert.Equal(new[] { "root", "a", "b", "a1" }, read.Cast<CMS_FieldLookup>().Select(l => l.LookupText));
            CMS_FieldLookup rootLookup = (CMS_FieldLookup)read[0];
            Assert.Equal(definition, rootLookup.FieldDefinition.FieldDefinitionID);
            // The navigation back to the definition loads its lookup collection, which holds all
            // four rows.
            Assert.Equal(4, rootLookup.FieldDefinition.FieldLookups.Count);

            CMS_FieldLookup bLookup = read.Cast<CMS_FieldLookup>().Single(l => l.FieldLookupID == b);
            bLookup.LookupText = "b2";
            dao.UpdateFieldLookup(bLookup);
            Assert.Equal("b2", dao.GetFieldLookup("where FieldLookupID=" + b).Cast<CMS_FieldLookup>().Single().LookupText);

            // Only a is deleted by id, yet a1 under it disappears as well (checked two lines
            // down).
            dao.DeleteFieldLookup(a);
            Assert.Equal(new[] { root, b }, dao.GetFieldLookup("where FieldDefinitionID=" + definition).Cast<CMS_FieldLookup>().Select(l => l.FieldLookupID));
            Assert.Empty(dao.GetFieldLookup("where FieldLookupID=" + a1));
        }

        [Fact]
        public void LookupTreeGoesFromTheRootDownThroughTheChildren()
        {
            int definition = AddDefinition("Subject", 1);
            int[] ids = AddLookupTree(definition);
            // a1x goes under a1, so one branch is three levels deep below the root.
            AddLookup(definition, ids[3], "a1x", 1);

            TreeSet tree = dao.GetLookupTree("where FieldDefinitionID=" + definition);
            // Children are placed by LookupOrder at every level, so a comes before b.
            Assert.Equal("root(a(a1(a1x)) b)", Dump(tree.Root));
            // A node's Value is the lookup id as a string. Children[1] is b because a sorts first.
            Assert.Equal(ids[1].ToString(), tree.Root.Children[1].Value);
            // When no lookup matches, the dao returns null, not an empty tree.
            Assert.Null(dao.GetLookupTree("where FieldDefinitionID=-1"));
        }

        [Fact]
        public void ChannelTreeFromTheChannelPickedByIdAndByCode()
        {
            string code = "news" + channel;
            // Codes carry the channel number so they stay unique across runs. ParentID 0 makes
            // this row a top-level channel.
            ResourceTree root = Save(new ResourceTree { Code = code, Name = "新闻", ParentID = 0 });
            ResourceTree local = Save(new ResourceTree { Code = "local" + channel, Name = "本地", ParentID = root.ResourceTreeID });
            Save(new ResourceTree { Code = "city" + channel, Name = "城市", ParentID = local.ResourceTreeID });
            Save(new ResourceTree { Code = "world" + channel, Name = "国际", ParentID = root.ResourceTreeID });

            var treeDao = new ResourceTreeDao(Factory);
            // The where clause picks a single row, and the set is built from that row down through
            // all its descendants.
            TreeSet byId = treeDao.GetResourceTreeSet(" Where ResourceTreeID=" + root.ResourceTreeID);
            Assert.Equal("新闻(本地(城市) 国际)", Dump(byId.Root));
            Assert.Equal(root.ResourceTreeID.ToString(), byId.Root.Value);

            // Picking a channel that is not at the top gives a tree rooted at that channel,
            // holding only what lies below it.
            TreeSet byCode = treeDao.GetResourceTreeSet(" Where Code='local" + channel + "'");
            Assert.Equal("本地(城市)", Dump(byCode.Root));
            // As with lookups, when nothing matches the result is null.
            Assert.Null(treeDao.GetResourceTreeSet(" Where Code='none'"));
        }

        /// <summary>
        /// Each save uses its own session, and Flush runs the insert before the session closes, so
        /// the dao's separate sessions can see the row. The same object comes back with the id
        /// filled in by Save, which the callers then use as a ParentID.
        /// </summary>
        private static ResourceTree Save(ResourceTree channel)
        {
            using (ISession session = Factory.OpenSession())
            {
                session.Save(channel);
                session.Flush();
            }
            return channel;
        }
    }
}
