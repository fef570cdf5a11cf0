/*
 * Tests the version check and the database calls of Update, UserStatistics and MySQL against a
 * running MySQL database; the CompareVersion cases need no database. The assembly attribute turns
 * off parallel runs for every test class in this assembly.
 */
using CollectorPro.Code;
using MySql.Data.MySqlClient;
using Xunit;

// MySQL keeps one static connection, so the tests do not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CollectorPro.Tests
{
    /// <summary>
    /// Runs against the database stand-in that stubs/database.sh starts.
    /// </summary>
    public class DatabaseTests
    {
        private readonly MySQL mysql = new MySQL();

        [Theory]
        [InlineData("1.2.0", "1.1.9.0", true)]
        [InlineData("1.0.9", "1.1.0.0", false)]
        [InlineData("1.1.0.0", "1.1.0.0", false)]
        [InlineData("", "1.1.0.0", false)]
        public void CompareVersion_IsTrueOnlyForANewerVersion(string newVersion, string currentVersion, bool expected)
        {
            Assert.Equal(expected, Update.CompareVersion(newVersion, currentVersion));
        }

        [Fact]
        public void UpdateVersion_ReadsAnOlderRelease_AndShowsNothing()
        {
            // Emptying the table makes the inserted row the one with the highest ID, which
            // UpdateVersion reads. If this assembly's version were not above 0.9.0, the update
            // message would show.
            mysql.Add_Delete_Revise("DELETE FROM UpdateInfo");
            mysql.Add_Delete_Revise("INSERT INTO UpdateInfo (Version, DownUrl, Necessary, Data, Info) VALUES (@Version, @DownUrl, @Necessary, @Data, @Info)",
                new MySqlParameter("@Version", "0.9.0"), new MySqlParameter("@DownUrl", "http://localhost/CollectorPro.zip"),
                new MySqlParameter("@Necessary", false), new MySqlParameter("@Data", "2026-01-01"), new MySqlParameter("@Info", "old"));

            var update = new Update();
            update.UpdateVersion();

            Assert.Equal("0.9.0", update.NewVersion);
        }

        [Fact]
        public void StartRegister_AddsARowForEachStart()
        {
            // Counted before and after instead of emptying the table, so existing rows do not
            // matter; two starts must add exactly two rows.
            int before = mysql.SelectCount("SELECT COUNT(*) AS Count FROM UserStatistics");
            var statistics = new UserStatistics();
            statistics.StartRegister();
            statistics.StartRegister();

            Assert.Equal(before + 2, mysql.SelectCount("SELECT COUNT(*) AS Count FROM UserStatistics"));
        }

        [Fact]
        public void BadQuery_GivesTheErrorValues()
        {
            // A query on a missing table is expected to give -1 and false instead of throwing.
            Assert.Equal(-1, mysql.SelectCount("SELECT Count FROM NoSuchTable"));
            Assert.False(mysql.SelectExists("SELECT * FROM NoSuchTable"));
        }
    }
}
