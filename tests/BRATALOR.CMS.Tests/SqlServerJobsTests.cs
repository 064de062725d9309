/*
 * Exercises MetaDataDao and CommonDataDao against the database of the application's connection
 * string. Each test takes a fresh ChannelID, and the helpers Rows and Add read and write only
 * within that channel, so rows from other tests and earlier runs are never counted. The tests
 * cover adding from dictionaries, reading by id, order, filter and row limit, updating, deleting,
 * and what the connection is left like after a query is refused.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BRATALOR.CMS.DataAccess;
using BRATALOR.CMS.Model;
using BRATALOR.SystemBase;
using Xunit;

namespace BRATALOR.CMS.Tests
{
    /// <summary>MetaDataDao and CommonDataDao through the SQL Server stand-in on PostgreSQL.</summary>
    public class SqlServerJobsTests
    {
        private static readonly string Conn = XFWebApplication.Instance.ConnectionString;
        /// <summary>
        /// The start is random, from 9000 up to 108999, and each call increments it atomically.
        /// That gives every test its own channel within a run and different channels from one run
        /// to the next.
        /// </summary>
        private static int nextChannel = 9000 + new Random().Next(100000);

        private static int NewChannel() { return System.Threading.Interlocked.Increment(ref nextChannel); }

        /// <summary>
        /// The default order by MetaDataID returns rows in insertion order. A maximum size of 0
        /// reads every row, as the field-list test with three rows shows.
        /// </summary>
        private static DataRow[] Rows(int channel, string orderBy = "MetaDataID")
        {
            var ds = new DataSet();
            new MetaDataDao(Conn).GetMetaData(ds, orderBy, "ChannelID=" + channel, 0);
            return ds.Tables["CMS_MetaData"].Rows.Cast<DataRow>().ToArray();
        }

        /// <summary>
        /// Finds the new id by its title within the channel, so titles must be unique per channel
        /// or Single throws.
        /// </summary>
        private static int Add(int channel, string title, string status = "NEW")
        {
            new MetaDataDao(Conn).AddMetaData(new SortedList { { "ChannelID", channel }, { "Title", title }, { "StatusCode", status } });
            return Rows(channel).Where(r => (string)r["Title"] == title).Select(r => (int)r["MetaDataID"]).Single();
        }

        [Fact]
        public void AddMetaDataStoresTheValuesOfASortedListAndOfAHashtable()
        {
            int channel = NewChannel();
            var dao = new MetaDataDao(Conn);
            // Both calls take any dictionary, sorted or not. DocDate goes in as text and comes
            // back below as a DateTime.
            dao.AddMetaData(new SortedList { { "ChannelID", channel }, { "Title", "sorted" }, { "DocDate", "2008-06-21" } });
            dao.AddMetaData(new Hashtable { { "ChannelID", channel }, { "Title", "hashed" }, { "Creator", "李明" } });
            DataRow[] rows = Rows(channel);
            Assert.Equal(new[] { "sorted", "hashed" }, rows.Select(r => (string)r["Title"]));
            Assert.Equal(new DateTime(2008, 6, 21), rows[0]["DocDate"]);
            Assert.Equal("李明", rows[1]["Creator"]);
            // The second insert gets the larger id.
            Assert.True((int)rows[1]["MetaDataID"] > (int)rows[0]["MetaDataID"]);
        }

        [Fact]
        public void GetMetaDataByOneIdAndBySeveralIds()
        {
            int channel = NewChannel();
            int a = Add(channel, "a"), b = Add(channel, "b"), c = Add(channel, "c");
            var dao = new MetaDataDao(Conn);

            var one = new DataSet();
            // A single id is passed as a string, and a string array reads several ids. The order
            // of that result is not relied on, so it is sorted before comparing.
            dao.GetMetaData(one, b.ToString());
            Assert.Equal("b", one.Tables["CMS_MetaData"].Rows.Cast<DataRow>().Single()["Title"]);

            var several = new DataSet();
            dao.GetMetaData(several, new[] { a.ToString(), c.ToString() });
            Assert.Equal(new[] { "a", "c" }, several.Tables["CMS_MetaData"].Rows.Cast<DataRow>().Select(r => (string)r["Title"]).OrderBy(t => t));
        }

        [Fact]
        public void GetMetaDataByOrderWhereAndMaximumSizeWithAndWithoutAFieldList()
        {
            int channel = NewChannel();
            Add(channel, "a"); Add(channel, "b"); Add(channel, "c");
            var dao = new MetaDataDao(Conn);

            var all = new DataSet();
            // With Title DESC and a limit of 2, only c and b come back. Without a field list every
            // column is read, which is more than 100.
            dao.GetMetaData(all, "Title DESC", "ChannelID=" + channel, 2);
            Assert.Equal(new[] { "c", "b" }, all.Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["Title"]));
            Assert.True(all.Tables[0].Columns.Count > 100);

            var some = new DataSet();
            // The overload with a field list returns only those two columns.
            dao.GetMetaData(some, "Title, StatusCode", "Title", "ChannelID=" + channel, 0);
            Assert.Equal(new[] { "a", "b", "c" }, some.Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["Title"]));
            Assert.Equal(2, some.Tables[0].Columns.Count);
        }

        [Fact]
        public void GetStatusCodeListsTheDistinctCodes()
        {
            int channel = NewChannel();
            // The status code includes the channel number, so counting it isolates this test's
            // rows. Two rows with the same code must appear once in the distinct list.
            Add(channel, "x", "PUBLISH-" + channel); Add(channel, "y", "PUBLISH-" + channel);
            var dt = new DataTable();
            new MetaDataDao(Conn).GetStatusCode(dt);
            Assert.Equal(1, dt.Rows.Cast<DataRow>().Count(r => r["StatusCode"] as string == "PUBLISH-" + channel));
        }

        [Fact]
        public void UpdateAndDeleteMetaData()
        {
            int channel = NewChannel();
            int keep = Add(channel, "keep"), id = Add(channel, "old");
            var dao = new MetaDataDao(Conn);
            // Only the row with this id changes, and a null value in the list is accepted
            // alongside Title.
            dao.UpdateMetaData(new SortedList { { "Title", "new" }, { "Subject", null } }, id);
            Assert.Equal(new[] { "keep", "new" }, Rows(channel).Select(r => (string)r["Title"]));

            dao.DeleteMetaData(id);
            // Only the row with this id is deleted, and the other row in the channel remains.
            Assert.Equal(new[] { keep }, Rows(channel).Select(r => (int)r["MetaDataID"]));
        }

        [Fact]
        public void TheFieldListConstructorMapsTheDefinitionsColumns()
        {
            int channel = NewChannel();
            var fields = new ArrayList
            {
                new CMS_FieldDefinition { FieldDbColumnName = "Title" },
                new CMS_FieldDefinition { FieldDbColumnName = "ChannelID" },
            };
            // The dao built with definitions writes only the columns those definitions name.
            // Creator is not among them and stays DBNull, and ChannelID given as text is still
            // stored.
            var dao = new MetaDataDao(Conn, fields);
            dao.AddMetaData(new SortedList { { "Title", "mapped" }, { "ChannelID", channel.ToString() }, { "Creator", "not mapped" } });
            DataRow row = Rows(channel).Single();
            Assert.Equal("mapped", row["Title"]);
            Assert.Equal(DBNull.Value, row["Creator"]);
        }

        [Fact]
        public void CommonDataDaoReadsWhereOrderAndMaximumSizeAndReplacesRowsOnASecondCall()
        {
            int channel = NewChannel();
            Add(channel, "a"); Add(channel, "b"); Add(channel, "c");
            var dao = new CommonDataDao(Conn, "CMS_MetaData");
            var ds = new DataSet();
            dao.GetData(ds, "Title DESC", "ChannelID=" + channel, 2);
            Assert.Equal(new[] { "c", "b" }, ds.Tables["CMS_MetaData"].Rows.Cast<DataRow>().Select(r => (string)r["Title"]));

            // Reading into the same DataSet a second time replaces the rows: three rows come back,
            // not five.
            dao.GetData(ds, "Title", "ChannelID=" + channel, 0);
            Assert.Equal(new[] { "a", "b", "c" }, ds.Tables["CMS_MetaData"].Rows.Cast<DataRow>().Select(r => (string)r["Title"]));
        }

        private class ObservedDao : CommonDataDao
        {
            public ObservedDao() : base(Conn, "CMS_MetaData") { }
            /// <summary>
            /// Exposes the state of the dao's protected conn field so the test can check it after a
            /// failure.
            /// </summary>
            public ConnectionState State { get { return conn.State; } }
        }

        [Fact]
        public void ARefusedWhereSurfacesAsSqlExceptionAndLeavesTheConnectionClosed()
        {
            var dao = new ObservedDao();
            // An unknown column in the where clause comes back to the caller as a SqlException.
            Assert.Throws<SqlException>(() => dao.GetData(new DataSet(), "", "NoSuchColumn = 1", 0));
            Assert.Equal(ConnectionState.Closed, dao.State);
            // After the failure the connection is closed, and the same dao still runs another
            // query. The condition 1=0 returns no rows.
            dao.GetData(new DataSet(), "", "1=0", 0);
        }

        [Fact]
        public void AnIdThatIsNotANumberMatchesNoRow()
        {
            int channel = NewChannel();
            Add(channel, "a");
            var ds = new DataSet();
            // The channel holds a row, yet an id text that is not a number returns no rows at all.
            new MetaDataDao(Conn).GetMetaData(ds, "1 or 1=1");
            Assert.Empty(ds.Tables["CMS_MetaData"].Rows);
        }
    }
}
