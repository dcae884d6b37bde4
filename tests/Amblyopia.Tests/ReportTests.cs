/*
 * Drives the personal-history report list and the report detail dialog: searches by date range and
 * name, ten rows per page with warnings at both ends, and warnings for bad ranges or empty
 * results. It also covers the detail view, its off-screen screenshot copy, and saving and printing
 * the report image. The helpers build on fixed path prefixes. Rows always reads the list's
 * content, and Search types all three inputs before pressing search, so each search replaces the
 * previous one.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Amblyopia.Tests
{
    public class ReportTests
    {
        const string List = "Canvas/DialogNode/ViewReportDialog(Clone)/Dialog/ScaleLayer/DialogContent/";
        const string Detail = "Canvas/DialogNode/ReportDetailDialog(Clone)/Dialog/ScaleLayer/";

        static string AlertText => Game.Find("Common/Alert/Panel/MsgText")?.GetComponent<Text>().text;
        static string Text(string path) => Game.Find(path).GetComponent<Text>().text;
        /// <summary>
        /// Reads one column from every row currently in the list content, in hierarchy order; an
        /// empty list gives an empty array.
        /// </summary>
        static string[] Rows(string column) => Game.Find(List + "ReportScrollContent/Viewport/Content").transform.Cast<Transform>()
            .Select(row => row.Find(column).GetComponent<Text>().text).ToArray();

        /// <summary>Home -> account -> personal history, then a search of the given dates and name.</summary>
        static void OpenAndSearch(string account, string start, string end, string name = "")
        {
            Game.Start(account);
            Game.Click("Common/Alert/Panel/OkButton");
            Game.Click("Canvas/Menu/Account");
            Game.Click("Canvas/DialogNode/AccountInfoDialog(Clone)/Dialog/ScaleLayer/DialogContent/Operates/PersonalHistoryInformationButton");
            Search(start, end, name);
        }

        static void Search(string start, string end, string name = "")
        {
            Engine.Type(Game.Find(List + "Search/StartTime/DatePicker/DateText"), start);
            Engine.Type(Game.Find(List + "Search/EndTime/DatePicker/DateText"), end);
            Engine.Type(Game.Find(List + "Search/UserNameInput"), name);
            Game.Click(List + "Search/SearchButton");
        }

        static void OpenNewestReport(string account, string start, string end)
        {
            OpenAndSearch(account, start, end);
            // Clicks the first ReportItem clone found, so the detail opened is that row's report.
            Game.Click(List + "ReportScrollContent/Viewport/Content/ReportItem(Clone)/ViewButton");
        }

        [Fact]
        public void SearchFillsTenRowsAPageAndPagesWithWarningsAtBothEnds()
        {
            OpenAndSearch("10200", "2024-03-01", "2024-03-31");
            // The searched month holds eleven reports for this account, split 10 + 1 over two
            // pages.
            Assert.Equal(10, Rows("CheckTime").Length);
            Assert.Equal("1/2", Text(List + "Paging/Text"));
            Game.Click(List + "Paging/PreviousPageButton");
            Assert.Equal("已经是最开始了！", AlertText);
            Game.Click("Common/Alert/Panel/OkButton");
            Game.Click(List + "Paging/NextPageButton");
            // The single row left for page 2 belongs to a different user than the ten on page 1.
            Assert.Equal(new[] { "李小红" }, Rows("Username"));
            Assert.Equal("2/2", Text(List + "Paging/Text"));
            Game.Click(List + "Paging/NextPageButton");
            Assert.Equal("已经到底了！", AlertText);
            Game.Click("Common/Alert/Panel/OkButton");
            Game.Click(List + "Paging/PreviousPageButton");
            // Going back to page 1 restores the same ten rows of one user.
            Assert.Equal(10, Rows("Username").Count(n => n == "王小红"));
            Assert.Equal("1/2", Text(List + "Paging/Text"));
        }

        [Fact]
        public void NameFiltersAndPagingKeepsTheSearchedName()
        {
            OpenAndSearch("10200", "2024-03-01", "2024-03-31", "李");
            // A partial name filters the rows, and one match gives a 1/1 pager.
            Assert.Equal(new[] { "李小红" }, Rows("Username"));
            Assert.Equal("1/1", Text(List + "Paging/Text"));
            Search("2024-03-01", "2024-03-31");
            // The name is typed without searching, so the following page turn must use the last
            // searched criteria (no name) and ignore the typed one, showing page 2/2 of the
            // unfiltered result.
            Engine.Type(Game.Find(List + "Search/UserNameInput"), "王小红");
            Game.Click(List + "Paging/NextPageButton");
            Assert.Equal(new[] { "李小红" }, Rows("Username"));
            Assert.Equal("2/2", Text(List + "Paging/Text"));
        }

        [Theory]
        [InlineData("", "2024-03-31", "请选择查询日期！")]
        [InlineData("2024-04-01", "2024-03-31", "开始时间不能晚于结束时间！")]
        public void BadRangeOrEmptyResultWarnsAndShowsNoRows(string start, string end, string warning)
        {
            // Both cases fail before any rows are shown: an empty start date, or a start after the
            // end.
            OpenAndSearch("10200", start, end);
            Assert.Equal(warning, AlertText);
            Assert.Empty(Rows("CheckTime"));
        }

        [Fact]
        public void EmptySearchClearsTheRowsOfTheLastOne()
        {
            OpenAndSearch("10200", "2024-03-01", "2024-03-31");
            // A search with no match clears the rows of the previous search and resets the pager
            // to 1/1 instead of leaving the old page visible.
            Search("2024-03-01", "2024-03-31", "张");
            Assert.Equal("没有更多了！", AlertText);
            Assert.Empty(Rows("CheckTime"));
            Assert.Equal("1/1", Text(List + "Paging/Text"));
        }

        [Theory]
        [InlineData("10200", "2024-03-01", "2024-03-31", "王小红|女|2017-08-05|鼓楼区中山路5号|0.2|0.4|未填写|未填写|是|+2.00|是|否|外斜视|正常|斜视性弱视;行觉剥夺性弱视(先天性白内障，先天性上睑下垂)|右眼弱视|是|左眼被抑制|显斜|L/R 3△|||无立体视")]
        [InlineData("10001", "2024-04-01", "2024-05-31", "张小明|男|2016-03-12|西湖区文三路1号|0.6|0.3|-0.75|否|-0.75|-1.50|-0.50|-1.25|内斜视|内斜视|屈光不正;屈光参差|左眼弱视|否|有同时视|BO 6△|0|5°|10°|200″")]
        public void ViewButtonShowsTheWholeReportOnScreenAndInTheCopy(string account, string start, string end, string texts)
        {
            OpenNewestReport(account, start, end);
            string[] names = { "UserName", "Sex", "Birthday", "Address", "UcvaRightEye", "UcvaLeftEye", "RQuguang", "RDc", "RDs", "LQuguang", "LDc", "LDs",
                "RNorml", "LNorml", "Resion", "EyeType", "Nystagmus", "Simult", "Horizontal", "Vertical", "Divide", "Fucou", "Stere" };
            // Fields are joined with "|" in the order of names, so an empty field shows as nothing
            // between two pipes.
            Assert.Equal(texts, string.Join("|", names.Select(n => Text(Detail + "DialogContent/Report/" + n))));
            // The screenshot canvas must carry the same texts as the visible dialog.
            Assert.Equal(texts, string.Join("|", names.Select(n => Text("CanvasScreenshot/ReportDetailDialogScreenshot/Report/" + n))));
            // The detail's exam date must equal the CheckTime of the list row it was opened from.
            Assert.Equal(Text(List + "ReportScrollContent/Viewport/Content/ReportItem(Clone)/CheckTime"), Text(Detail + "DialogContent/Report/ExamDate"));
            Game.Click(Detail + "CloseButton");
            Assert.Null(Game.Find("Canvas/DialogNode/ReportDetailDialog(Clone)"));
        }

        [Fact]
        public void SaveWritesTheReportImageAndPrintHandsItToThePrinter()
        {
            OpenNewestReport("10200", "2024-03-01", "2024-03-31");
            Game.Click(Detail + "DialogContent/SaveButton");
            // The file path is the rest of the alert message after its fixed prefix.
            string path = AlertText.Substring("报告已保存至：".Length);
            byte[] png = File.ReadAllBytes(path);
            // A PNG stores width and height as big-endian 32-bit integers at bytes 16 and 20 of
            // the IHDR chunk; the saved image must be 1240 x 1754.
            Assert.Equal(new[] { 1240, 1754 }, new[] { 16, 20 }.Select(i => png[i] << 24 | png[i + 1] << 16 | png[i + 2] << 8 | png[i + 3]));
            Assert.StartsWith(GlobalController.Instance.BaseDataPath, path);
            Game.Click("Common/Alert/Panel/OkButton");
            // Console output is redirected to capture what printing writes, and restored in
            // finally so that a throwing click cannot leave later tests writing into this
            // StringWriter.
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                Game.Click(Detail + "DialogContent/PrintButton");
            }
            finally
            {
                Console.SetOut(console);
            }
            // Exactly one line may start with "OpenURL "; Substring(8) drops that prefix and Trim
            // removes a trailing carriage return or spaces.
            string printedPath = printed.ToString().Split('\n').Single(l => l.StartsWith("OpenURL ")).Substring(8).Trim();
            Assert.True(File.Exists(printedPath));
        }
    }
}
