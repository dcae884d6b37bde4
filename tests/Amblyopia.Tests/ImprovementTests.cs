/*
 * Exercises the treatment-improvement dialog through its UI. Each test starts a session for a
 * seeded account, opens the dialog from the dock, and may switch a side-bar toggle. It then reads
 * the chart, the pager label or the alert back as text. The static dialog field holds the
 * ScaleLayer of the most recently opened dialog, so Find, Click, Chart and PageText all resolve
 * against it, and OpenDialog must run before any of them. Chart flattens a LineChart into one
 * comparable string: the x-axis labels come first, then one segment per serie with its name, line
 * type and the y value of each point.
 */
using System.Globalization;
using System.Linq;
using SQ_Amblyopia_DLL;
using UnityEngine;
using UnityEngine.UI;
using XCharts;
using Xunit;

namespace Amblyopia.Tests
{
    /// <summary>Treatment improvement (home -> TreatmentEnhance): the vision, fusion and stereopsis charts of the exams.</summary>
    public class ImprovementTests
    {
        /// <summary>
        /// X-axis labels of a full first page of ten records; expected chart strings start with
        /// this because Chart puts the axis labels before the series.
        /// </summary>
        const string Page1 = "初次,2次,3次,4次,5次,6次,7次,8次,9次,10次";
        /// <summary>
        /// The three side-bar pages; each name is the prefix of its Toggle, Title and Content node
        /// names.
        /// </summary>
        static readonly string[] Pages = { "VisionImprove", "BlendImprove", "StereopsisImprove" };
        /// <summary>
        /// Reassigned on every OpenDialog, so after a close and reopen it points at the new dialog
        /// instance, which the close test checks with NotSame.
        /// </summary>
        static Transform dialog;

        /// <summary>
        /// When page is null no toggle is clicked and the dialog stays on the page it opens on,
        /// which the toggle test expects to be the vision page.
        /// </summary>
        static void Open(string account, string page = null)
        {
            Game.Start(account);
            OpenDialog();
            if (page != null) Click("DialogContent/SideBar/" + page + "Toggle");
        }

        static void OpenDialog()
        {
            Game.Click("Canvas/Dock/DockContent/TreatmentEnhance");
            Transform node = Game.Find("Canvas/DialogNode").transform;
            // Takes the last child of DialogNode, so the newest dialog is picked even if older
            // ones remain under the node; if the path is absent dialog becomes null and every
            // later Find throws.
            dialog = node.GetChild(node.childCount - 1).Find("Dialog/ScaleLayer");
        }

        /// <summary>
        /// The null-conditional turns a missing path into null here; callers that then take a
        /// component from the result will throw instead.
        /// </summary>
        static GameObject Find(string path) => dialog.Find(path)?.gameObject;

        static void Click(string path)
        {
            Engine.Click(Find(path));
            Engine.RunUntilIdle();
        }

        /// <summary>
        /// The trailing slash lets callers append child names; the visibility test trims it to
        /// address the content node itself.
        /// </summary>
        static string Content(string page) => "DialogContent/MainContent/" + page + "Content/";

        static LineChart LineChart(string page) => Find(Content(page) + "LineChart").GetComponent<LineChart>();

        static string Chart(string page)
        {
            LineChart chart = LineChart(page);
            // point.data[1] is the y value, formatted with the invariant culture so decimals
            // always use a dot, e.g. "初次,...,10次|左眼视力 Smooth:0.1,0.12,...". With no series and no
            // axis labels, the result is the empty string.
            return string.Join("|", chart.series.list.Select(serie => serie.name + " " + serie.lineType + ":"
                + string.Join(",", serie.data.Select(point => point.data[1].ToString(CultureInfo.InvariantCulture)))).Prepend(string.Join(",", chart.xAxes[0].data)));
        }

        static string PageText(string page) => Find(Content(page) + "Paging/Text").GetComponent<Text>().text;

        static string Warning()
        {
            GameObject text = Game.Find("Common/Alert/Panel/MsgText");
            // Returns an empty string when no alert text node exists, so tests can compare
            // warnings without a null check.
            return text != null ? text.GetComponent<Text>().text : "";
        }

        static void Paging(string page, string button) => Click(Content(page) + "Paging/" + button + "PageButton");

        [Theory]
        [InlineData("", "VisionImprove", "视力提高")]
        [InlineData("StereopsisImprove", "StereopsisImprove", "立体视训练")]
        [InlineData("StereopsisImprove|BlendImprove", "BlendImprove", "复视消除")]
        [InlineData("BlendImprove|VisionImprove", "VisionImprove", "视力提高")]
        public void OpensOnVisionAndEachToggleShowsOnlyItsTitleAndContent(string toggles, string shown, string title)
        {
            Open("10350");
            // RemoveEmptyEntries makes the empty InlineData row click nothing, leaving the page
            // the dialog opened on.
            foreach (string toggle in toggles.Split('|', System.StringSplitOptions.RemoveEmptyEntries))
                Click("DialogContent/SideBar/" + toggle + "Toggle");
            foreach (string page in Pages)
            {
                // Title, content and toggle are checked together for every page, so exactly one
                // page may be active and on.
                Assert.Equal(page == shown, Find("Titles/" + page + "Title").activeSelf);
                Assert.Equal(page == shown, Find(Content(page).TrimEnd('/')).activeSelf);
                Assert.Equal(page == shown, Find("DialogContent/SideBar/" + page + "Toggle").GetComponent<Toggle>().isOn);
            }
            Assert.Equal(title, Find("Titles/" + shown + "Title").GetComponent<Text>().text);
        }

        [Fact]
        public void CloseButtonClosesAndTheHomeButtonOpensAFreshDialogOnVision()
        {
            Open("10350", "StereopsisImprove");
            Transform first = dialog;
            Click("CloseButton");
            Assert.False(first.gameObject.activeInHierarchy);
            OpenDialog();
            // The reopened dialog is a new instance and starts on the vision page at page one, not
            // on the stereopsis page left open before the close.
            Assert.NotSame(first, dialog);
            Assert.StartsWith(Page1 + "|左眼视力 Smooth:0.1,", Chart("VisionImprove"));
            Paging("VisionImprove", "Next");
            Assert.Equal("2/2", PageText("VisionImprove"));
        }

        [Theory]
        [InlineData("VisionImprove", "左眼视力 Smooth:0.1,0.12,0.15,0.2,0.25,0.3,0.4,0.5,0.6,0.7|右眼视力 Smooth:0.3,0.3,0.4,0.4,0.5,0.5,0.6,0.7,0.8,0.9",
            "11次,12次|左眼视力 Smooth:0.8,0.8|右眼视力 Smooth:1,1")]
        [InlineData("BlendImprove", "辐辏 Smooth:4,6,8,10,12,14,16,18,20,22|分开 Smooth:-1,-1,-2,-2,-3,-3,-4,-4,-5,-5",
            "11次,12次|辐辏 Smooth:24,26|分开 Smooth:-6,-6")]
        [InlineData("StereopsisImprove", "立体视 Smooth:1200,800,400,400,200,200,100,100,60,60", "11次,12次|立体视 Smooth:40,20")]
        public void TenRecordsAPageWithNextAndPreviousWarningAtTheEnds(string page, string firstPage, string secondPage)
        {
            Open("10350", page);
            // Account 10350 yields twelve points per serie: ten on the first page and two,
            // labelled 11次 and 12次, on the second, so the pager reads 1/2 and then 2/2.
            Assert.Equal(Page1 + "|" + firstPage, Chart(page));
            Assert.Equal("1/2", PageText(page));
            Paging(page, "Next");
            Assert.Equal(secondPage, Chart(page));
            Assert.Equal("2/2", PageText(page));
            // The loading layer must be hidden again once the second page has been drawn.
            Assert.False(Game.Find("Common").transform.Find("LoadingLayer").gameObject.activeSelf);
            Paging(page, "Next");
            // Next past the last page only warns and keeps the data; Previous afterwards still
            // returns to the first page.
            Assert.Equal("已经到底了！", Warning());
            Paging(page, "Previous");
            Assert.Equal(Page1 + "|" + firstPage, Chart(page));
            Assert.Equal("1/2", PageText(page));
            Paging(page, "Previous");
            Assert.Equal("已经是最开始了！", Warning());
        }

        [Theory]
        [InlineData("VisionImprove", "初次,2次|左眼视力 Smooth:0.5,0.5|右眼视力 Smooth:0.6,0.6")]
        [InlineData("BlendImprove", "初次,2次|辐辏 Smooth:8,8|分开 Smooth:-2,-2")]
        [InlineData("StereopsisImprove", "初次,2次|立体视 Smooth:1200,1200")]
        public void OneRecordIsDrawnTwiceSoTheLineShows(string page, string chart)
        {
            // Account 10351 has one record; its value is plotted at two x positions so that a line
            // is visible, and the pager shows 1/1.
            Open("10351", page);
            Assert.Equal(chart, Chart(page));
            Assert.Equal("1/1", PageText(page));
        }

        [Theory]
        [InlineData("VisionImprove")]
        [InlineData("BlendImprove")]
        [InlineData("StereopsisImprove")]
        public void NoRecordsDrawNothingWithoutWarningAndNextStops(string page)
        {
            Open("10352", page);
            Assert.Equal("", Chart(page));
            // With no records the pager reads 1/0 and opening raises no more-data warning; Next
            // and Previous still give the end warnings.
            Assert.Equal("1/0", PageText(page));
            Assert.NotEqual("没有更多了！", Warning());
            Paging(page, "Next");
            Assert.Equal("已经到底了！", Warning());
            Paging(page, "Previous");
            Assert.Equal("已经是最开始了！", Warning());
        }

        [Theory]
        [InlineData("VisionImprove", "1/1")]
        [InlineData("BlendImprove", "1/2")]
        [InlineData("StereopsisImprove", "1/2")]
        public void AnEmptyNextPageWarnsAndStaysOnThePageItHad(string page, string pageText)
        {
            Open("10350", page);
            string firstPage = Chart(page);
            // Removes every exam of user 350 after the first ten from the server table, so the
            // page that Next fetches comes back empty; the expected pager text is passed per page.
            GameServer.Instance.Table("exams").Where(exam => (uint)exam["userid"] == 350).Skip(10).ToList().ForEach(exam => exam.Remove());
            Paging(page, "Next");
            Assert.Equal("没有更多了！", Warning());
            Assert.Equal(firstPage, Chart(page));
            Assert.Equal(pageText, PageText(page));
            Paging(page, "Previous");
            Assert.Equal("已经是最开始了！", Warning());
        }

        [Theory]
        [InlineData(1200, 1)]
        [InlineData(400, 3)]
        [InlineData(20, 8)]
        [InlineData(30, 1)]
        public void StereopsisValuesArePlacedOnTheirSlots(float stereopsis, float slot)
        {
            Open("10350", "StereopsisImprove");
            // GetIndexAction maps a stereopsis value to its slot: 1200 goes to slot 1, 400 to 3
            // and 20 to 8, and 30 also lands on slot 1.
            Assert.Equal(slot, LineChart("StereopsisImprove").GetIndexAction(stereopsis));
        }
    }
}
