/*
 * Exercises LoadingDBData against a real SQL Server Compact file in the test output's DB folder.
 * Each test instance deletes that file first, so each test starts from the schema script and
 * default skin 1. The assembly attribute turns off parallel runs because all tests share that one
 * file. The checks cover visit counting, ordering and limits of history and search results, and
 * quick sites of type 4. They also cover skin storage and choice, the configuration row, and a
 * build without its script.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Excavate;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Excavate.Tests
{
    /// <summary>
    /// LoadingDBData as the browser calls it, each test on a database made anew from DB/SyvoNia.sql.
    /// </summary>
    public class LoadingDBDataTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own freshly built
        /// database.
        /// </summary>
        private readonly LoadingDBData dbc;

        public LoadingDBDataTests()
        {
            // Deleting the file means the constructor below finds none and builds a new one.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DB", "SyvoNia.sdf");
            if (File.Exists(file))
                File.Delete(file);
            dbc = new LoadingDBData();
        }

        private static string[] Urls(DataTable table)
        {
            // Keeps the row order the query returned, which the ordering assertions depend on.
            return table.Rows.Cast<DataRow>().Select(r => (string)r["WRUrl"]).ToArray();
        }

        [Fact]
        public void RecordVisit_AddsPageOnceAndCountsVisits()
        {
            // The logo is compared byte for byte after the round trip, and the apostrophe in the
            // title must come back unchanged.
            byte[] logo = { 1, 2, 3, 250 };
            dbc.UrlUpdateInsertDelete(SqlType.新建, 1, "http://a.example/", "it's a", logo);
            // A repeat of the same URL must raise its count, not add a row. Two visits of a and
            // one of b give two rows: a first with WRNum 2, and b's null logo read back as DBNull.
            dbc.UrlUpdateInsertDelete(SqlType.新建, 1, "http://a.example/", "it's a", logo);
            dbc.UrlUpdateInsertDelete(SqlType.新建, 1, "http://b.example/", "b", null);

            DataTable rows = dbc.GetUrlRetrieval("example");
            Assert.Equal(2, rows.Rows.Count);
            DataRow a = rows.Rows[0];
            Assert.Equal("http://a.example/", a["WRUrl"]);
            Assert.Equal("it's a", a["WRTitle"]);
            Assert.Equal(2, Convert.ToInt32(a["WRNum"]));
            Assert.Equal(logo, (byte[])a["WRLoGo"]);
            Assert.Equal(DBNull.Value, rows.Rows[1]["WRLoGo"]);
        }

        [Fact]
        public void RecordVisit_OtherSqlTypesChangeNothing()
        {
            // Only 新建 records a visit; 修改 and 删除 must leave the table empty, and the empty search
            // term matches every row, so any stored row would show.
            dbc.UrlUpdateInsertDelete(SqlType.修改, 1, "http://a.example/", "a", null);
            dbc.UrlUpdateInsertDelete(SqlType.删除, 1, "http://a.example/", "a", null);
            Assert.Empty(dbc.GetUrlRetrieval("").Rows);
        }

        [Fact]
        public void HistoryList_GivesFifteenMostVisitedOfThatType()
        {
            // URL h_i is visited i+1 times, so h16 has 17 visits and h0 has one; the top fifteen
            // run from h16 down to h2, dropping h1 and h0.
            for (int i = 0; i < 17; i++)
                for (int visit = 0; visit <= i; visit++)
                    dbc.UrlUpdateInsertDelete(SqlType.新建, 1, "http://h" + i + ".example/", "h" + i, null);

            string[] urls = Urls(dbc.Get_HistoryList(1));
            Assert.Equal(15, urls.Length);
            Assert.Equal("http://h16.example/", urls[0]);
            Assert.Equal("http://h2.example/", urls[14]);
            // Nothing was recorded under type 2, and the listed history types come back as 1 and
            // 4; they are sorted here because their order is not asserted.
            Assert.Empty(dbc.Get_HistoryList(2).Rows);
            Assert.Equal(new[] { 1, 4 }, dbc.Get_HistoryType().Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["RTID"])).OrderBy(n => n).ToArray());
        }

        [Fact]
        public void UrlRetrieval_MatchesUrlOrTitle_HigherTypeThenMostVisited_AtMostTen()
        {
            // news matches by URL, other by its title "more news" with two visits, quick by URL
            // under type 4, and unrelated not at all.
            dbc.UrlUpdateInsertDelete(SqlType.新建, 1, "http://news.example/", "新闻", null);
            dbc.UrlUpdateInsertDelete(SqlType.新建, 1, "http://other.example/", "more news", null);
            dbc.UrlUpdateInsertDelete(SqlType.新建, 1, "http://other.example/", "more news", null);
            dbc.InsertQuickWebsite(4, "http://quick.example/news", "quick", null);
            dbc.UrlUpdateInsertDelete(SqlType.新建, 1, "http://unrelated.example/", "x", null);

            // The type 4 row comes first despite a single visit, then other with two visits, then
            // news with one.
            Assert.Equal(new[] { "http://quick.example/news", "http://other.example/", "http://news.example/" }, Urls(dbc.GetUrlRetrieval("news")));

            // Twelve matching rows must be cut to ten.
            for (int i = 0; i < 12; i++)
                dbc.UrlUpdateInsertDelete(SqlType.新建, 1, "http://many" + i + ".example/", "many", null);
            Assert.Equal(10, dbc.GetUrlRetrieval("many").Rows.Count);
        }

        [Fact]
        public void QuickWebsites_AreTheRowsOfTypeFour()
        {
            dbc.InsertQuickWebsite(4, "http://q.example/", "q", new byte[] { 9 });
            // A type 1 row is added so the check shows that GetQuickWebsite leaves it out.
            dbc.UrlUpdateInsertDelete(SqlType.新建, 1, "http://history.example/", "h", null);

            DataTable quick = dbc.GetQuickWebsite();
            Assert.Equal(new[] { "http://q.example/" }, Urls(quick));
            Assert.Equal("q", quick.Rows[0]["WRTitle"]);
        }

        [Fact]
        public void Skins_StoredReadBackAndChosen()
        {
            // Each picture slot gets a different single byte, so any two columns swapped in
            // storage or read-back would fail an assertion.
            byte[] thumb = { 1 }, right = { 2 }, centre = { 3 }, left = { 4 }, back = { 5 }, forward = { 6 }, home = { 7 }, favorite = { 8 };
            Assert.True(dbc.SetSkin("7", thumb, right, centre, left, back, forward, home, favorite, "#FF112233", "#FF445566"));

            Assert.Equal(thumb, (byte[])dbc.GetSkinSbackgroundThumbnail("7").Rows[0]["SbackgroundThumbnail"]);
            DataRow skin = dbc.GetSkinTable("7").Rows[0];
            Assert.Equal(right, (byte[])skin["SbackgroundRight"]);
            Assert.Equal(centre, (byte[])skin["SbackgroundCentre"]);
            Assert.Equal(left, (byte[])skin["SbackgroundLeft"]);
            Assert.Equal(back, (byte[])skin["SbackgroundWebBack"]);
            Assert.Equal(forward, (byte[])skin["SbackgroundWebGoForward"]);
            Assert.Equal(home, (byte[])skin["SbackgroundWebPrincipalSheet"]);
            Assert.Equal(favorite, (byte[])skin["SbackgroundWebFavorite"]);
            Assert.Equal("#FF112233", skin["SbackgroundThemeColour"]);
            Assert.Equal("#FF445566", skin["STextColour"]);
            // With skin 1 and skin 7 both present, GetSkinID must report 7.
            Assert.Equal(7, dbc.GetSkinID());

            // Choosing skin 7 changes the configuration row, which then carries that skin's
            // colours and pictures.
            dbc.SetSyvoNiaSkin("7");
            DataRow configuration = dbc.GetSyvoNiaConfiguration().Rows[0];
            Assert.Equal(7, Convert.ToInt32(configuration["SID"]));
            Assert.Equal("#FF112233", configuration["SbackgroundThemeColour"]);
            Assert.Equal(right, (byte[])configuration["SbackgroundRight"]);

            // Ids that are not plain numbers must throw FormatException, and the last check shows
            // the configuration still points at skin 7 after the rejected calls.
            Assert.Throws<FormatException>(() => dbc.GetSkinTable("7 OR 1=1"));
            Assert.Throws<FormatException>(() => dbc.GetSkinSbackgroundThumbnail("x"));
            Assert.Throws<FormatException>(() => dbc.SetSyvoNiaSkin("1; DELETE FROM Skin"));
            Assert.Equal(7, Convert.ToInt32(dbc.GetSyvoNiaConfiguration().Rows[0]["SID"]));
        }

        [Fact]
        public void FreshDatabase_CarriesTheDefaultConfigurationAndSkin()
        {
            DataRow configuration = dbc.GetSyvoNiaConfiguration().Rows[0];
            // The schema script supplies the default home and skin 1; the web-back picture comes
            // from Skin.png, so it must not be empty.
            Assert.Equal("SyvoNiaHome", configuration["DefaultHome"]);
            Assert.Equal(1, Convert.ToInt32(configuration["SID"]));
            Assert.NotEmpty((byte[])configuration["SbackgroundWebBack"]);
            Assert.Equal(1, dbc.GetSkinID());
        }

        [Fact]
        public void FreshDatabase_WithoutItsSchema_IsNotLeftHalfBuilt()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DB");
            // The database file is deleted and the script moved aside, so the next constructor has
            // to build but cannot find its script.
            File.Delete(Path.Combine(folder, "SyvoNia.sdf"));
            File.Move(Path.Combine(folder, "SyvoNia.sql"), Path.Combine(folder, "SyvoNia.sql.away"));
            try
            {
                Assert.Throws<FileNotFoundException>(() => new LoadingDBData());
                // The failed build must not leave an .sdf behind, since a later start would take
                // any existing file as a finished database.
                Assert.False(File.Exists(Path.Combine(folder, "SyvoNia.sdf")));
            }
            finally
            {
                // The script is put back even when an assertion fails, because later tests rebuild
                // from it.
                File.Move(Path.Combine(folder, "SyvoNia.sql.away"), Path.Combine(folder, "SyvoNia.sql"));
            }
        }

        [Fact]
        public void Configuration_StoresWindowToolbarAndUpdateState()
        {
            // The four doubles are height, width, top and left. Of the seven flags that follow,
            // the first sets WindowStatus and the rest map in order to the six columns checked
            // below, giving 1, 0, 1, 0, 1, 0.
            dbc.SetWindowTopLeftMaxStatus(600, 900, 30, 40, true, true, false, true, false, true, false);
            dbc.SetIeToolControl(false);
            // SetNewUpdate must report success and leave NewUpdate at 0.
            Assert.True(dbc.SetNewUpdate());

            DataRow c = dbc.GetSyvoNiaConfiguration().Rows[0];
            Assert.Equal(600, Convert.ToDouble(c["WindowHeight"]));
            Assert.Equal(900, Convert.ToDouble(c["WindowWidth"]));
            Assert.Equal(30, Convert.ToDouble(c["WindowTop"]));
            Assert.Equal(40, Convert.ToDouble(c["WindowLeft"]));
            // The lookup name includes a trailing space, and the test relies on that spelling.
            Assert.Equal(1, Convert.ToInt32(c["WindowStatus "]));
            Assert.Equal(new[] { 1, 0, 1, 0, 1, 0 }, new[] { "PacketType", "WindowEffects", "ButtonEffects", "NewTagMode", "PageAccessMode", "MultipleTagClosed" }.Select(n => Convert.ToInt32(c[n])).ToArray());
            Assert.Equal(0, Convert.ToInt32(c["IeToolIeToolControlState"]));
            Assert.Equal(0, Convert.ToInt32(c["NewUpdate"]));

            // A fractional size or place, saved where the decimal separator is a comma.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Under de-DE the decimal separator is a comma, yet the fractional values must still
            // read back as 600.5, 900.25, 30.5 and 40.75.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                dbc.SetWindowTopLeftMaxStatus(600.5, 900.25, 30.5, 40.75, false, true, false, true, false, true, false);
            }
            finally
            {
                // The culture is restored in finally so a failure cannot leave de-DE set for later
                // tests.
                CultureInfo.CurrentCulture = culture;
            }
            c = dbc.GetSyvoNiaConfiguration().Rows[0];
            Assert.Equal(new[] { 600.5, 900.25, 30.5, 40.75 }, new[] { "WindowHeight", "WindowWidth", "WindowTop", "WindowLeft" }.Select(n => Convert.ToDouble(c[n])).ToArray());
            Assert.Equal(0, Convert.ToInt32(c["WindowStatus "]));
        }

        [Fact]
        public void SearchEngines_TypesAndTheEnginesUnderAType()
        {
            DataTable types = dbc.GetSearchEngineType();
            Assert.NotEmpty(types.Rows);
            // The engines under the first listed type must all have URLs starting with http.
            int type = Convert.ToInt32(types.Rows[0]["SEID"]);
            DataTable engines = dbc.GetSearchEngine(type);
            Assert.NotEmpty(engines.Rows);
            Assert.All(engines.Rows.Cast<DataRow>(), r => Assert.StartsWith("http", (string)r["SEUrl"]));
        }

        [Fact]
        public void InspectBool_TrueOnlyWhereNoRowComesBack()
        {
            // GetInspectBool is true when the query returns no row: skin 99 does not exist in a
            // fresh database, while skin 1 does.
            Assert.True(dbc.GetInspectBool("SELECT SID FROM Skin WHERE (SID = 99)"));
            Assert.False(dbc.GetInspectBool("SELECT SID FROM Skin WHERE (SID = 1)"));
        }
    }
}
