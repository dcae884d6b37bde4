/*
 * End-to-end tests walk the vision check through its steps: the check dialog, simultaneous vision,
 * deviation tracking, fusion, stereopsis and finally the record sent to the server's "exams"
 * table. The steps write their results into one CheckData owned by CheckDialogController.Instance,
 * which the tests read between steps. Each finished step opens the next, in the order simultaneous
 * vision, deviation, fusion, stereopsis, and an item button on the dialog opens a single step
 * directly. The test accounts differ in whether a waiting period applies, whether a report opens
 * after submission and which visions are preselected.
 */
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using Scripts.Entity;
using SQ_Amblyopia_DLL;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Amblyopia.Tests
{
    public class CheckTests
    {
        /// <summary>
        /// "(Clone)" is the name of each instantiated dialog or top layer; these prefixes lead to
        /// the parts each step uses.
        /// </summary>
        const string Dialog = "Canvas/DialogNode/CheckDialog(Clone)/Dialog/ScaleLayer/";
        const string Content = Dialog + "DialogContent/";
        const string Sim = "Canvas/TopLayerNode/SimultaneousVisionCheckTopLayer(Clone)/TopLayerContent/";
        const string SimResult = Sim + "StepTwoDialog/DialogContent/ResultContent/";
        const string Radio = Sim + "StepTwoDialog/DialogContent/RadioChooce/";
        const string Dev = "Canvas/TopLayerNode/NormalCheckTopLayer(Clone)/TopLayerContent/";
        const string Table = Dev + "StepTwoDialog/DialogContent/ResultContent/ResultTable/";
        const string Blend = "Canvas/TopLayerNode/BlendDetection(Clone)/";
        const string BlendTable = Blend + "ResultDialog/DialogContent/ResultContent/ResultTable/";
        const string Stereo = "Canvas/TopLayerNode/StereopsisDetection(Clone)/TopLayerContent/";
        const string Report = "Canvas/DialogNode/ReportDetailDialog(Clone)/Dialog/ScaleLayer/DialogContent/Report/";

        /// <summary>
        /// CheckData is shared by every step of the check, so values set in one step, such as
        /// RealyHorizontal, are read by later ones.
        /// </summary>
        static CheckData Data => CheckDialogController.Instance.checkData;
        static string Text(string path) => Game.Find(path).GetComponent<Text>().text;
        static string AlertText => Game.Find("Common/Alert/Panel/MsgText")?.GetComponent<Text>().text;
        /// <summary>
        /// Only rows for the given userid are kept, so Single() later asserts that exactly one
        /// record was sent.
        /// </summary>
        static JObject[] Exams(uint userid) => GameServer.Instance.Table("exams").Cast<JObject>().Where(e => (uint)e["userid"] == userid).ToArray();

        /// <summary>Home (its first prompt closed) -> check dialog.</summary>
        static void OpenCheck(string account)
        {
            Game.Start(account);
            // Some accounts show a prompt at start and others don't, so OK is pressed only when an
            // alert panel is found.
            if (Game.Find("Common/Alert/Panel") != null) Game.Click("Common/Alert/Panel/OkButton");
            Game.Click("Canvas/Menu/Check");
        }

        /// <summary>
        /// Each press gets a frame of its own, so n presses move the blue box n steps instead of
        /// being seen as one.
        /// </summary>
        static void Press(KeyCode key, int times = 1)
        {
            for (int i = 0; i < times; i++)
            {
                Engine.PressKey(key);
                Engine.RunFrames(1);
            }
        }

        /// <summary>"BI 6.12" -> ("BI", 6.12)</summary>
        static void AssertDeviation(string text, string label, float value, float tolerance)
        {
            // The number is parsed with the invariant culture, so the "." in texts such as "BI
            // 6.12" reads the same on any machine locale.
            string[] parts = text.Split(' ');
            Assert.Equal(label, parts[0]);
            Assert.InRange(float.Parse(parts[1], CultureInfo.InvariantCulture), value - tolerance, value + tolerance);
        }

        /// <summary>
        /// The text is cut before '°' and its last space-separated word is parsed, so "X -4.56°
        /// (Y)" gives -4.56; a text without '°', such as "0", is parsed whole.
        /// </summary>
        static float Angle(string text) => float.Parse(text.Split('°')[0].Split(' ').Last(), CultureInfo.InvariantCulture);

        // Job 1: the check dialog.

        [Fact]
        public void DialogPreselectsClinicVisionsAndCloseButtonHidesIt()
        {
            OpenCheck("10001");
            Dropdown left = Game.Find(Content + "LeftVision/LeftVisionDropdown").GetComponent<Dropdown>();
            // The list holds 16 visions, and the caption shows the left vision from the clinic
            // info, preselected.
            Assert.Equal(16, left.options.Count);
            Assert.Equal("0.4", left.captionText.text);
            Assert.Equal("0.8", Text(Content + "RightVision/RightVisionDropdown/Label"));

            Game.Click(Dialog + "CloseButton");
            Assert.Null(Game.Find("Canvas/DialogNode/CheckDialog(Clone)"));
            // Closing clears isDetection and shows the guide layer; the next opening of the check
            // dialog no longer shows it.
            Assert.False(GlobalController.Instance.isDetection);
            Assert.NotNull(Game.Find("Common/Guide/GuideLayer"));

            Game.Click("Canvas/Menu/Check");
            Assert.Null(Game.Find("Common/Guide/GuideLayer"));
        }

        [Theory]
        [InlineData("10150")]
        [InlineData("10151")]
        public void HomeUserWithoutWaitOrInHospitalUserStartsTheCheck(string account)
        {
            OpenCheck(account);
            // Option 8 of the left list is "0.6", as asserted below; the right vision stays at the
            // preselected "1.2".
            Engine.Select(Game.Find(Content + "LeftVision/LeftVisionDropdown"), 8);
            Game.Click(Content + "StartCheckButton");
            Assert.NotNull(Game.Find(Sim + "CountChoice/TwoButton"));
            Assert.Null(Game.Find(Sim + "StepTwoDialog"));
            Assert.Equal("0.6", Data.lefteyedegree);
            Assert.Equal("1.2", Data.righteyedegree);
        }

        [Theory]
        [InlineData("StartCheckButton")]
        [InlineData("SimultaneousPerceptionButton")]
        public void HomeUserWithinTheWaitIsWarnedWithTheDaysLeft(string button)
        {
            // Account 10001 is within its waiting period, so both entries to simultaneous vision
            // are refused with an alert that counts 12 days.
            OpenCheck("10001");
            Game.Click(Content + button);
            Assert.Equal("您已经检测过同视功能，距离下次检测还有12天", AlertText);
            Assert.Null(Game.Find("Canvas/TopLayerNode/SimultaneousVisionCheckTopLayer(Clone)"));
        }

        [Theory]
        [InlineData("SimultaneousPerceptionButton", "Canvas/TopLayerNode/SimultaneousVisionCheckTopLayer(Clone)/TopLayerContent/CountChoice")]
        [InlineData("SpatialFrequencyButton", "Canvas/TopLayerNode/NormalCheckTopLayer(Clone)/TopLayerContent/ShowContent/Interaction")]
        [InlineData("FuseCheckButton", "Canvas/TopLayerNode/BlendDetection(Clone)/btns/pauseBtn")]
        [InlineData("StereopsisCheckButton", "Canvas/TopLayerNode/StereopsisDetection(Clone)/TopLayerContent/SeenButton")]
        [InlineData("ViewReportButton", "Canvas/DialogNode/ViewReportDialog(Clone)")]
        public void ItemButtonsOpenTheirStep(string button, string opened)
        {
            // Account 10150 has no wait, so each item button opens its own step without the
            // earlier ones.
            OpenCheck("10150");
            Game.Click(Content + button);
            Assert.NotNull(Game.Find(opened));
        }

        // Job 2: simultaneous vision.

        [Theory]
        [InlineData("TwoButton", 0, "左眼被抑制")]
        [InlineData("ThreeButton", 1, "右眼被抑制")]
        public void SuppressedEyeIsSubmittedAtOnce(string button, int simult, string result)
        {
            // Two and Three end the check at once: one record is sent, in which the steps not
            // taken, stereopsis and fusion, are stored as 999.
            OpenCheck("10150");
            Game.Click(Content + "StartCheckButton");
            Game.Click(Sim + "CountChoice/" + button);
            Assert.Equal("检测结果：" + result, Text(SimResult + "ResultText"));
            // There is no NextButton, so the check cannot go on to deviation from these results.
            Assert.Null(Game.Find(SimResult + "NextButton"));
            Assert.Equal("检测完成！", AlertText);
            JObject exam = Exams(150).Single();
            Assert.Equal(simult, (int)exam["simult"]);
            Assert.Equal(999, (int)exam["stere"]);
            Assert.Equal(999, (int)exam["fucou"]);
            Assert.Equal(result, Text(Report + "Simult"));

            Game.Click(SimResult + "FinishButton");
            Assert.Null(Game.Find("Canvas/TopLayerNode/SimultaneousVisionCheckTopLayer(Clone)"));
        }

        [Fact]
        public void FourGoesOnToTheDeviationStep()
        {
            // Four goes on to deviation: simult becomes 2, but nothing is sent yet.
            OpenCheck("10150");
            Game.Click(Content + "StartCheckButton");
            Game.Click(Sim + "CountChoice/FourButton");
            Assert.Equal("检测结果：有同时视功能", Text(SimResult + "ResultText"));
            Assert.Null(Game.Find(SimResult + "FinishButton"));
            Assert.Equal(2, Data.simult);
            Assert.Empty(Exams(150));

            // Next closes simultaneous vision and opens deviation directly, without going back to
            // the check dialog.
            Game.Click(SimResult + "NextButton");
            Assert.Null(Game.Find("Canvas/TopLayerNode/SimultaneousVisionCheckTopLayer(Clone)"));
            Assert.NotNull(Game.Find(Dev + "ShowContent/Interaction"));
        }

        /// <summary>
        /// Five asks for a direction: Left gives 3, Right 4 and Up 5, while confirming with no
        /// choice gives 6.
        /// </summary>
        [Theory]
        [InlineData("LeftToggle", 3, "内斜")]
        [InlineData("RightToggle", 4, "外斜")]
        [InlineData("UpToggle", 5, "左上斜")]
        [InlineData(null, 6, "右上斜")]
        public void FiveAsksTheDirection(string toggle, int simult, string result)
        {
            OpenCheck("10150");
            Game.Click(Content + "StartCheckButton");
            Game.Click(Sim + "CountChoice/FiveButton");
            Assert.Null(Game.Find(SimResult + "ResultText"));
            if (toggle != null) Game.Click(Radio + toggle);
            Game.Click(Radio + "ConfirmButton");
            // The radio choice goes away once confirmed, and the result text shows the chosen
            // direction.
            Assert.Null(Game.Find(Radio + "ConfirmButton"));
            Assert.Equal("检测结果：" + result, Text(SimResult + "ResultText"));
            Assert.Equal(simult, Data.simult);
            Assert.NotNull(Game.Find(SimResult + "NextButton"));
        }

        [Fact]
        public void OnlyOneDirectionCanBeChosen()
        {
            OpenCheck("10150");
            Game.Click(Content + "StartCheckButton");
            Game.Click(Sim + "CountChoice/FiveButton");
            Game.Click(Radio + "LeftToggle");
            Game.Click(Radio + "UpToggle");
            // The direction toggles share a ToggleGroup, so turning Up on turns Left off and only
            // Up is submitted, as 5.
            Assert.False(Game.Find(Radio + "LeftToggle").GetComponent<Toggle>().isOn);
            Game.Click(Radio + "ConfirmButton");
            Assert.Equal(5, Data.simult);
        }

        // Job 3: deviation.

        [Fact]
        public void FiveTrackedSamplesFillTheResultTable()
        {
            OpenCheck("10150");
            Game.Click(Content + "SpatialFrequencyButton");
            // The red target: centre, then (-426, 174), (-426, -174), (426, 174), (426, -174). The blue box is
            // kept 96 right of and 48 above it: 6 BI and 3 L/R each time.
            Press(KeyCode.RightArrow, 16); Press(KeyCode.UpArrow, 8); Press(KeyCode.Return);
            // Each press moves the box 6 units, so going from (96, 48) to (-330, 222) takes 426 /
            // 6 = 71 left and 174 / 6 = 29 up.
            Press(KeyCode.LeftArrow, 71); Press(KeyCode.UpArrow, 29); Press(KeyCode.Return);
            // Going 348 down to the lower left target takes 58 presses; then 852 right (142) and
            // 348 up (58) reach the upper right.
            Press(KeyCode.DownArrow, 58); Press(KeyCode.Return);
            Press(KeyCode.RightArrow, 142); Press(KeyCode.UpArrow, 58); Press(KeyCode.Return);
            // Four samples don't open the result; the fifth, at the lower right, does.
            Assert.Null(Game.Find(Dev + "StepTwoDialog"));
            Press(KeyCode.DownArrow, 58); Press(KeyCode.Return);

            // 96 units is 6 BI and 48 units is 3 L/R, so one prism dioptre is 16 units on both
            // axes, and every cell, the average included, shows the same offset.
            foreach (string cell in new[] { "MiddleCenter", "LeftTop", "LeftBottom", "RightTop", "RightBottom", "Avg" })
            {
                AssertDeviation(Text(Table + cell + "/HorizontalText"), "BI", 6, 0.32f);
                Assert.Equal("L/R 3.00", Text(Table + cell + "/VerticalText"));
            }
            // Horizontal is stored as text and RealyHorizontal as a number; both are expected at 6
            // within the 0.32 tolerance.
            Assert.InRange(float.Parse(Data.horizontal, CultureInfo.InvariantCulture), 5.68f, 6.32f);
            Assert.Equal("3.00", Data.vertical);
            Assert.InRange(Data.RealyHorizontal, 5.68f, 6.32f);
            Assert.Equal(3f, Data.RealyVertical);
        }

        /// <summary>
        /// The box is set 96 left, and then Enter is pressed 5 times without moving it, so the
        /// centre sample is 6 BO and the four others are far off.
        /// </summary>
        [Fact]
        public void ThreeOrMoreSamplesBeyondTenShowManifestStrabismus()
        {
            OpenCheck("10150");
            Game.Click(Content + "SpatialFrequencyButton");
            Press(KeyCode.LeftArrow, 16);
            Press(KeyCode.Return, 5);

            AssertDeviation(Text(Table + "MiddleCenter/HorizontalText"), "BO", 6, 0.32f);
            Assert.Equal("0", Text(Table + "MiddleCenter/VerticalText"));
            // At the upper left target (-426, 174), the box at (-96, 0) is 330 right and 174
            // below: 330 / 16 = 20.625 BI and 174 / 16 = 10.875, shown as "R/L 10.88".
            AssertDeviation(Text(Table + "LeftTop/HorizontalText"), "BI", 20.625f, 0.32f);
            Assert.Equal("R/L 10.88", Text(Table + "LeftTop/VerticalText"));
            // Four samples beyond 10 show the average as manifest strabismus, and horizontal and
            // vertical are stored as "999".
            Assert.Equal("显斜", Text(Table + "Avg/HorizontalText"));
            Assert.Equal("显斜", Text(Table + "Avg/VerticalText"));
            Assert.Equal("999", Data.horizontal);
            Assert.Equal("999", Data.vertical);
            // RealyHorizontal is still taken from the centre sample, with BO as negative: -6.
            Assert.InRange(Data.RealyHorizontal, -6.32f, -5.68f);
            Assert.Equal(0f, Data.RealyVertical);
        }

        [Fact]
        public void PointerPressAndConfirmButtonRecordSamplesAndTheBoxFollowsThePointer()
        {
            OpenCheck("10150");
            Game.Click(Content + "SpatialFrequencyButton");
            Press(KeyCode.RightArrow, 16);
            Transform box = Game.Find(Dev + "ShowContent/InteractionLayer/BlueBox").transform;
            // 16 presses at 6 units each put the box at x 96.
            Assert.Equal(new Vector3(96, 0, 0), box.position);

            // A pointer press on the Interaction area records a sample and moves the box to the
            // Interaction object's own position.
            Game.Click(Dev + "ShowContent/Interaction");
            Assert.Equal(1u, NormalCheckController.Instance.checkCount);
            Assert.Equal(Game.Find(Dev + "ShowContent/Interaction").transform.position, box.position);

            // Shown on touch screens only; on the desktop the Enter key does its work.
            Assert.Null(Game.Find(Dev + "ConfirmButton"));
            // The inactive ConfirmButton can't be found by path, since Game.Find only finds active
            // objects, so it is reached through transform.Find and its onClick is invoked
            // directly.
            Game.Find(Dev.TrimEnd('/')).transform.Find("ConfirmButton").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(2u, NormalCheckController.Instance.checkCount);

            // An arrow key stops the following for that showing only.
            Press(KeyCode.RightArrow);
            Assert.False(NormalCheckController.Instance.MouseMove);
            // Three more samples make five, which opens the result; reopening the step afterwards
            // turns pointer following back on.
            Press(KeyCode.Return, 3);
            Game.Click(Dev + "StepTwoDialog/DialogContent/ResultContent/FinishButton");
            Game.Click(Content + "SpatialFrequencyButton");
            Assert.True(NormalCheckController.Instance.MouseMove);
        }

        [Fact]
        public void TipOpensAndCloses()
        {
            OpenCheck("10150");
            Game.Click(Content + "SpatialFrequencyButton");
            Assert.NotNull(Game.Find(Dev + "TipContent"));
            Game.Click(Dev + "TipContent/Dialog/ScaleLayer/CloseButton");
            Assert.Null(Game.Find(Dev + "TipContent"));
            // The tip is shown when the step opens, and after it is closed, TipButton opens it
            // again.
            Game.Click(Dev + "TipButton");
            Assert.NotNull(Game.Find(Dev + "TipContent"));
            // Clicking the mask layer outside the tip closes it as well.
            Game.Click(Dev + "TipContent/MaskLayer");
            Assert.Null(Game.Find(Dev + "TipContent"));
        }

        [Fact]
        public void FinishButtonOpensTheFusionStep()
        {
            OpenCheck("10150");
            Game.Click(Content + "SpatialFrequencyButton");
            // Five Enter presses with the box at the centre are enough to fill the table and show
            // FinishButton.
            Press(KeyCode.Return, 5);
            Game.Click(Dev + "StepTwoDialog/DialogContent/ResultContent/FinishButton");
            Assert.Null(Game.Find("Canvas/TopLayerNode/NormalCheckTopLayer(Clone)"));
            Assert.NotNull(Game.Find(Blend + "btns/markBtn"));
        }

        // Job 4: fusion.

        static void OpenFusion(float realyHorizontal = 0)
        {
            OpenCheck("10150");
            Data.RealyHorizontal = realyHorizontal;
            Game.Click(Content + "FuseCheckButton");
            Game.Click(Blend + "hintBG/ScaleLayer/closeBtn");
        }

        static Transform Red => Game.Find(Blend + "showQuestion/red").transform;
        static Transform Blue => Game.Find(Blend + "showQuestion/blue").transform;

        [Fact]
        public void SettingsChangeThePictures()
        {
            OpenFusion(6);
            Assert.Equal(new Vector2(300, 300), Red.GetComponent<RectTransform>().sizeDelta);
            // The red and blue images start mirrored around the centre at 8 units per unit of
            // RealyHorizontal: 6 × 8 = 48.
            Assert.Equal(-48f, Red.localPosition.x, 3);
            Assert.Equal(48f, Blue.localPosition.x, 3);

            // Size option 0 gives 155 × 155, down from the default of 300 × 300.
            Engine.Select(Game.Find(Blend + "Seting/size/dropdown"), 0);
            Assert.Equal(new Vector2(155, 155), Blue.GetComponent<RectTransform>().sizeDelta);
            // Picture option 2 switches both sprites to their "_3" images.
            Engine.Select(Game.Find(Blend + "Seting/img/dropdown"), 2);
            Assert.Equal("red_3", Red.GetComponent<Image>().sprite.name);
            Assert.Equal("blue_3", Blue.GetComponent<Image>().sprite.name);
            Engine.Select(Game.Find(Blend + "Seting/pos/dropdown"), 1);
            Assert.Equal(Vector3.zero, Red.localPosition);
            // The slider's range is 0 to 1 here, so 1 is its top, shown as sensitivity "3.00".
            Engine.Select(Game.Find(Blend + "Seting/sensitivity/Slider"), 1);
            Assert.Equal("3.00", Text(Blend + "Seting/sensitivity/Slider/num"));

            // Model option 1 switches to the separate check, whose instruction starts the message.
            Engine.Select(Game.Find(Blend + "Seting/model/dropdown"), 1);
            Assert.StartsWith("请点击“开始”按钮进行分开检查,按下“左方向键”", Text(Blend + "msg1/tx"));
            Game.Click(Blend + "btns/pauseBtn");
            Press(KeyCode.LeftArrow);
            // At sensitivity 3, one Left press moves red left and blue right by the same amount:
            // 13.6088705 × 3 / 30 ≈ 1.361.
            Assert.Equal(-13.6088705f * 3 / 30, Red.localPosition.x, 3);
            Assert.Equal(13.6088705f * 3 / 30, Blue.localPosition.x, 3);
        }

        [Fact]
        public void SettingsPanelFoldsOutAndIn()
        {
            OpenFusion();
            RectTransform panel = Game.Find(Blend + "Seting").GetComponent<RectTransform>();
            Game.Click(Blend + "Seting/btnSetingClose");
            // Half a second lets the fold movement finish: the panel is at y 341 when folded and
            // at y 12 when open, and msg2 is shown only while folded.
            Engine.RunSeconds(0.5f);
            Assert.Equal(341f, panel.anchoredPosition.y, 3);
            Assert.Equal("收起", Text(Blend + "Seting/btnSetingClose"));
            Assert.NotNull(Game.Find(Blend + "msg2"));
            Game.Click(Blend + "Seting/btnSetingClose");
            Engine.RunSeconds(0.5f);
            Assert.Equal(12f, panel.anchoredPosition.y, 3);
            Assert.Null(Game.Find(Blend + "msg2"));
        }

        [Fact]
        public void PauseStopsAndStartsTheImagesAndResetPutsThemBack()
        {
            OpenFusion();
            Image pause = Game.Find(Blend + "btns/pauseBtn").GetComponent<Image>();
            // The button's sprite shows the action it will take: "begin" while stopped and "Pause"
            // while the images move.
            Assert.Equal("begin", pause.sprite.name);
            Game.Click(Blend + "btns/pauseBtn");
            Assert.Equal("Pause", pause.sprite.name);
            Engine.RunSeconds(2);
            // After 2 s, red has moved left and blue mirrors it exactly.
            float x = Red.localPosition.x;
            Assert.True(x < 0 && Blue.localPosition.x == -x);
            // The shown angle is expected to be the red offset divided by 14.0625: for example, x
            // = -28.125 gives -2.
            Assert.InRange(Angle(Text(Blend + "TopMsg/SynAngle")), x / 14.0625f - 0.02f, x / 14.0625f + 0.02f);

            Game.Click(Blend + "btns/pauseBtn");
            Engine.RunSeconds(1);
            // Paused, the images stay where they were during the next second.
            Assert.Equal(x, Red.localPosition.x);

            // Reset returns the images to the centre and the angle text to "0".
            Game.Click(Blend + "btns/resetBtn");
            Assert.Equal(Vector3.zero, Red.localPosition);
            Assert.Equal("0", Text(Blend + "TopMsg/SynAngle"));
        }

        [Fact]
        public void TwoMarksGiveTheAnglesAndFinishGoesOnToStereopsis()
        {
            OpenFusion();
            // Marking before anything has moved records no angle, so the text stays empty.
            Game.Click(Blend + "btns/markBtn");
            Assert.Equal("", Text(Blend + "TopMsg/RstAngleFK"));

            Game.Click(Blend + "btns/pauseBtn");
            // After 12 s of movement, the mark records the divergence angle, about -4.6; the
            // images then return to the centre for the convergence part.
            Engine.RunSeconds(12);
            Game.Click(Blend + "btns/markBtn");
            float divergence = Angle(Text(Blend + "TopMsg/RstAngleFK"));
            Assert.InRange(divergence, -4.8f, -4.4f);
            Assert.Equal(Vector3.zero, Red.localPosition);
            Assert.StartsWith("请点击“开始”按钮进行辐辏检查", Text(Blend + "msg1/tx"));

            // Sensitivity is raised to its top before the convergence part, so 5 s reach 14 to 15
            // degrees.
            Engine.Select(Game.Find(Blend + "Seting/sensitivity/Slider"), 1);
            Game.Click(Blend + "btns/pauseBtn");
            Engine.RunSeconds(5);
            Game.Click(Blend + "btns/markBtn");
            float convergence = Angle(Text(Blend + "TopMsg/RstAngleFZ"));
            Assert.InRange(convergence, 14f, 15f);
            // The table shows both angles with two decimals, followed by the judgement for each.
            Assert.Equal(divergence.ToString("f2") + "° (分开正常)", Text(BlendTable + "tx_FK"));
            Assert.Equal(convergence.ToString("f2") + "° (辐辏异常)", Text(BlendTable + "tx_FZ"));
            Assert.Equal("大", Text(BlendTable + "tx_size"));
            Assert.Equal("3.00", Text(BlendTable + "tx_sensitivity"));

            Game.Click(Blend + "ResultDialog/DialogContent/ResultContent/FinishButton");
            // The stored values are the angles cast to int, which drops the fraction toward zero:
            // for example, -4.56 becomes -4 and 14.7 becomes 14.
            Assert.Equal((int)divergence, Data.divide);
            Assert.Equal((int)convergence, Data.fucou);
            Assert.Null(Game.Find("Canvas/TopLayerNode/BlendDetection(Clone)"));
            Assert.NotNull(Game.Find(Stereo + "SeenButton"));
        }

        // Job 5: stereopsis.

        [Theory]
        [InlineData("N", 999)]
        [InlineData("YYYN", 200)]
        [InlineData("YYYYYYY", 20)]
        public void FinestLevelSeenIsSubmitted(string answers, int stere)
        {
            // The levels go 800, 400, 200, 100, 60, 40, 20, starting at 800: each "seen" moves to
            // the next level, and the first "unseen" or the last level ends the step.
            OpenCheck("10151");
            Game.Click(Content + "StereopsisCheckButton");
            Assert.Equal("800″", Text(Stereo + "LevelText"));
            Assert.Equal("800", Game.Find(Stereo + "Figure").GetComponent<Image>().sprite.name);
            // All answers but the last are given here, so the step is still open before the final
            // click.
            foreach (char answer in answers.Substring(0, answers.Length - 1))
            {
                Game.Click(Stereo + (answer == 'Y' ? "SeenButton" : "UnseenButton"));
            }
            // After n - 1 answers, level n is shown: "YYYN" shows 100 after three seen.
            if (answers.Length > 1) Assert.Equal(new[] { 800, 400, 200, 100, 60, 40, 20 }[answers.Length - 1] + "″", Text(Stereo + "LevelText"));
            // The record is sent only with the last answer.
            Assert.Empty(Exams(151));
            Game.Click(Stereo + (answers.Last() == 'Y' ? "SeenButton" : "UnseenButton"));

            // The finest level seen is stored: "YYYN" gives 200, seven seen give 20, and a first
            // "unseen" gives 999.
            Assert.Equal(stere, Data.stere);
            Assert.Equal(stere, (int)Exams(151).Single()["stere"]);
            Assert.Null(Game.Find("Canvas/TopLayerNode/StereopsisDetection(Clone)"));
            Assert.Equal("检测完成！", AlertText);
        }

        [Fact]
        public void StereopsisAloneSubmitsTheShownVisionsAndItsReportOpens()
        {
            // Account 10250 runs stereopsis alone: seen at 800, then unseen at 400, gives 800.
            OpenCheck("10250");
            Game.Click(Content + "StereopsisCheckButton");
            Game.Click(Stereo + "SeenButton");
            Game.Click(Stereo + "UnseenButton");
            // The report shows the visions from the dialog; Horizontal is empty because deviation
            // did not run.
            Assert.Equal(("800″", "0.5", "0.3", ""), (Text(Report + "Stere"), Text(Report + "RedressSightLeftEye"), Text(Report + "RedressSightRightEye"), Text(Report + "Horizontal")));
            Game.Click("Canvas/DialogNode/ReportDetailDialog(Clone)/Dialog/ScaleLayer/CloseButton");
            Game.Click(Dialog + "CloseButton");
            Game.Click("Canvas/Menu/Check");
            // After submission, the dialog preselects the left vision the report showed.
            Assert.Equal("0.5", Text(Content + "LeftVision/LeftVisionDropdown/Label"));
        }

        // Job 6: the whole check and its submission.

        [Fact]
        public void WholeCheckOfAHomeUserIsStoredAndItsReportOpens()
        {
            OpenCheck("10150");
            // Option 8 is "0.6", which the record and the clinic info then hold.
            Engine.Select(Game.Find(Content + "LeftVision/LeftVisionDropdown"), 8);
            Game.Click(Content + "StartCheckButton");
            Game.Click(Sim + "CountChoice/FourButton");
            Game.Click(SimResult + "NextButton");
            // The box is 96 right at the centre (6 BI) and then left in place, so the other
            // samples exceed 10 and horizontal is stored as "999".
            Press(KeyCode.RightArrow, 16);
            Press(KeyCode.Return, 5);
            Game.Click(Dev + "StepTwoDialog/DialogContent/ResultContent/FinishButton");
            Game.Click(Blend + "hintBG/ScaleLayer/closeBtn");
            // RealyHorizontal comes from the centre sample, so red starts at -RealyHorizontal × 8.
            Assert.Equal(-Data.RealyHorizontal * 8, Red.localPosition.x, 3);
            Game.Click(Blend + "btns/pauseBtn");
            // The 12 s divergence gives -4 when stored; the 3 s convergence after it gives 1.
            Engine.RunSeconds(12);
            Game.Click(Blend + "btns/markBtn");
            Game.Click(Blend + "btns/pauseBtn");
            Engine.RunSeconds(3);
            Game.Click(Blend + "btns/markBtn");
            Game.Click(Blend + "ResultDialog/DialogContent/ResultContent/FinishButton");
            Game.Click(Stereo + "SeenButton");
            Game.Click(Stereo + "SeenButton");
            // Seen at 800 and 400, then unseen at 200, gives 400.
            Game.Click(Stereo + "UnseenButton");

            JObject exam = Exams(150).Single();
            Assert.Equal(2, (int)exam["simult"]);
            Assert.Equal("999", (string)exam["horizontal"]);
            Assert.Equal(-4, (int)exam["divide"]);
            Assert.Equal(1, (int)exam["fucou"]);
            Assert.Equal(400, (int)exam["stere"]);
            Assert.Equal("0.6", (string)exam["redress_sight_lefteye"]);
            Assert.Equal("1.2", (string)exam["redress_sight_righteye"]);
            // After submission, the server sets this account's wait to 30.
            Assert.Equal(30, (int)GameServer.Instance.Account("10150")["state"]["tongshicheck_count"]);

            Assert.Equal("有同时视", Text(Report + "Simult"));
            Assert.Equal("显斜", Text(Report + "Horizontal"));
            Assert.Equal("-4°", Text(Report + "Divide"));
            Assert.Equal("400″", Text(Report + "Stere"));
            Assert.Equal("0.6", Text(Report + "RedressSightLeftEye"));
            // The report shows the user's name from the account.
            Assert.Equal("周宁", Text(Report + "UserName"));
            // The clinic info now holds the newly checked left vision.
            Assert.Equal("0.6", GlobalController.Instance.ClinicInfo.redress_sight_lefteye);

            Game.Click("Common/Alert/Panel/OkButton");
            Game.Click(Content + "StartCheckButton");
            // The next start of the check is refused with the new 30-day wait.
            Assert.Equal("您已经检测过同视功能，距离下次检测还有30天", AlertText);
        }

        [Theory]
        [InlineData("10151", 151, 9)]
        [InlineData("10152", 152, 30)]
        public void InHospitalOrCheckUserSendsTheRecordWithoutReport(string account, uint userid, int wait)
        {
            // The in-hospital account (151) and the check account (152) send their record without
            // opening a report.
            OpenCheck(account);
            Game.Click(Content + "StartCheckButton");
            Game.Click(Sim + "CountChoice/TwoButton");
            Assert.Equal(0, (int)Exams(userid).Single()["simult"]);
            Assert.Null(Game.Find("Canvas/DialogNode/ReportDetailDialog(Clone)"));
            // The wait set by the server differs by account type, 9 or 30 days, and the client's
            // UserState copies it.
            Assert.Equal(wait, (int)GameServer.Instance.Account(account)["state"]["tongshicheck_count"]);
            Assert.Equal((uint)wait, GlobalController.Instance.UserState.tongshicheck_count);
        }
    }
}
