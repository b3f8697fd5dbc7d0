/*
 * Checks the criteria builders by appending the fragment each CreateCriteria call returns to a
 * query over the two member group nodes, then reading back which texts match. Each builder adds
 * its values to the parameter list it is handed. It returns an empty string, and adds no
 * parameter, for an operator its field type does not know. Run builds the query, GetData executes
 * it with those parameters, and the texts are read in name order before the reader is disposed.
 * Each test calls TestSite.Boot before it touches the database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MemberExport.DAL.DBProviders;
using MemberExport.DAL.TypeExtensions;
using Mono.Data.Sqlite;
using Xunit;

namespace MemberExport.Tests
{
    /// <summary>
    /// Each criteria fragment with its parameters, run against the site's database as the member
    /// query runs (DBProviderFactory, SQLCEProvider binding the parameters), over the member groups
    /// Premium and Basic.
    /// </summary>
    public class CriteriaTests
    {
        [Fact]
        public void Text_criteria_compare_the_whole_text_or_match_it_anywhere()
        {
            TestSite.Boot();
            Assert.Equal("Premium", Run(p => "text".CreateCriteria("is", "Premium", p)));
            Assert.Equal("Basic", Run(p => "text".CreateCriteria("isNot", "Premium", p)));
            // Matching "remi" against Premium shows that contains finds the value anywhere in the
            // text, not only at its start.
            Assert.Equal("Premium", Run(p => "text".CreateCriteria("contains", "remi", p)));
            Assert.Equal("Basic", Run(p => "text".CreateCriteria("doesNotContain", "remi", p)));
            var parameters = new List<DbParameter>();
            // The date operator before is unknown to text fields, so the builder returns nothing
            // and leaves the list empty.
            Assert.Equal(string.Empty, "text".CreateCriteria("before", "Premium", parameters));
            Assert.Empty(parameters);
        }

        [Fact]
        public void Number_criteria_compare_by_value()
        {
            TestSite.Boot();
            // The node ids are looked up rather than written in because the test site assigns
            // them.
            var premium = TestSite.Database.ExecuteScalar<int>("SELECT id FROM umbracoNode WHERE text = 'Premium'");
            var basic = TestSite.Database.ExecuteScalar<int>("SELECT id FROM umbracoNode WHERE text = 'Basic'");
            Assert.Equal("Premium", Run(p => "id".CreateCriteria("equals", premium, p)));
            Assert.Equal("Premium", Run(p => "id".CreateCriteria("is", premium, p)));
            Assert.Equal("Basic", Run(p => "id".CreateCriteria("doesNotEqual", premium, p)));
            // This line and the next both rely on Basic's node id being greater than Premium's.
            Assert.Equal("Basic", Run(p => "id".CreateCriteria("greaterThan", premium, p)));
            Assert.Equal("Premium", Run(p => "id".CreateCriteria("lessThan", basic, p)));
            // A text operator on a number field yields no fragment. In the joined query that
            // follows, contains "i" matches both groups, and only the id condition narrows the
            // result to Basic.
            Assert.Equal(string.Empty, "id".CreateCriteria("contains", premium, new List<DbParameter>()));
            // Criteria joined in one query take distinct parameters.
            Assert.Equal("Basic", Run(p => "text".CreateCriteria("contains", "i", p) + " AND" + "id".CreateCriteria("greaterThan", premium, p)));
        }

        [Fact]
        public void Date_criteria_compare_before_and_after()
        {
            TestSite.Boot();
            // Backdating Basic to 2000 puts it before the 2010 cut-off, while Premium keeps its
            // later creation date.
            TestSite.Database.Execute("UPDATE umbracoNode SET createDate = '2000-01-01 00:00:00' WHERE text = 'Basic'");
            Assert.Equal("Basic", Run(p => "createDate".CreateCriteria("before", new DateTime(2010, 1, 1), p)));
            Assert.Equal("Premium", Run(p => "createDate".CreateCriteria("after", new DateTime(2010, 1, 1), p)));
            // The operator is is not a date operator, so no condition is built.
            Assert.Equal(string.Empty, "createDate".CreateCriteria("is", new DateTime(2010, 1, 1), new List<DbParameter>()));
        }

        [Fact]
        public void A_query_releases_its_connection_when_its_reader_is_disposed_or_when_it_fails()
        {
            TestSite.Boot();
            // Connections that earlier tests left to the collector are closed first.
            GC.Collect();
            // Counts the process's open file descriptors, a Linux-only view under /proc, which
            // includes the handles on the SQLite database.
            GC.WaitForPendingFinalizers();
            var openFiles = Directory.GetFileSystemEntries("/proc/self/fd").Length;
            // The always-true fragment selects both groups, so the reader is read to its end and
            // then disposed.
            Assert.Equal("Basic,Premium", Run(p => " 1 = 1"));
            // A query on a table that does not exist makes GetData itself throw, before any reader
            // is returned.
            Assert.Throws<SqliteException>(() => DBProviderFactory.GetData("SELECT text FROM nowhere", new List<DbParameter>()));
            // An unchanged count shows that neither the disposed reader nor the failed query left
            // a connection open.
            Assert.Equal(openFiles, Directory.GetFileSystemEntries("/proc/self/fd").Length);
        }

        // The texts of the member groups that the criteria select, joined by commas in name order.
        private static string Run(Func<List<DbParameter>, string> criteria)
        {
            var parameters = new List<DbParameter>();
            var where = criteria(parameters);
            var texts = new List<string>();
            // The fragment is appended straight after AND, so it must begin with a space, as the
            // builders' fragments and the literal " 1 = 1" do.
            using (var reader = DBProviderFactory.GetData("SELECT text FROM umbracoNode WHERE text IN ('Premium', 'Basic') AND" + where + " ORDER BY text", parameters))
            {
                while (reader.Read()) texts.Add(reader.GetString(0));
            }
            // Gives an empty string when no group matches.
            return string.Join(",", texts);
        }
    }
}
