/*
 * Runs a five-point alignment test: the user moves a jittering blue box onto a jittering red
 * target, and the offsets are scored. The view forwards its Awake, OnEnable and Update calls to
 * this singleton. InitWithView must run first, because the other methods read the cached view and
 * the list it creates. Each confirm in SetCheckData stores one scaled offset and moves the red
 * target to the next corner. The fifth confirm runs OnCompleteCheck, which fills the result table
 * and writes the averages into the shared check data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Amblyopia;
using UnityEngine;
using Random = System.Random;

/// <summary>
/// One shared instance serves every view instance. Each view's Awake rebinds it through
/// InitWithView, and the fields below keep their state between shows of the view.
/// </summary>
public class NormalCheckController
{
    private static readonly NormalCheckController singleInstance = new NormalCheckController();

    /// <summary>
    /// Number of confirmed readings in the current round. Values 1 to 4 pick the next target corner
    /// and 5 triggers scoring. OnFinish and OnEnable reset it to 0.
    /// </summary>
    public uint checkCount = 0;

    /// <summary>
    /// Offsets in confirm order: centre, top-left, bottom-left, top-right, bottom-right.
    /// OnCompleteCheck maps each index to its table cell by this order.
    /// </summary>
    private List<Vector2> normalList;

    private NormalCheckView normalCheckView;

    /// <summary>
    /// These enumerators are kept so OnFinish can stop exactly these coroutines and OnEnable can
    /// start them again. The same objects resume their endless loops.
    /// </summary>
    private IEnumerator redIEnumerator;
    private IEnumerator blueIEnumerator;

    /// <summary>
    /// Anchored centre of the red target. RedShake jitters around this point every 0.1 seconds, so
    /// moving the target means changing these values, not only the transform.
    /// </summary>
    private float xOffset = 0;
    private float yOffset = 0;
    
    /// <summary>
    /// Any arrow-key press clears MouseMove. Only OnEnable on Windows sets it back.
    /// </summary>
    public bool MouseMove = true;
    public bool KeyMove = true;

    private int moveDistance = 6;
    
    private Random random = new Random();
    
    /// <summary>
    /// Read once when the static instance is built, so later screen size changes do not alter the
    /// corner offsets.
    /// </summary>
    private Vector2 screenSize = new Vector2(Screen.width, Screen.height);

    //创建静态属性返回对象的公有静态只读属性
    public static NormalCheckController Instance => singleInstance;

    //构造函数
    private NormalCheckController()
    {
    }

    /// <summary>
    /// Creates normalList and both jitter enumerators, so it must run before SetCheckData, OnEnable
    /// or OnFinish use them. On Android and iPhone it turns off pointer following and the
    /// interaction layer component.
    /// </summary>
    public void InitWithView(BaseView view)
    {
        normalCheckView = view as NormalCheckView;
        InitButtonClick();
        OnShowTip();
        ResetUI();
        
        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            MouseMove = false;
            normalCheckView.InteractionLayer.enabled = false;
        }

        normalList = new List<Vector2>();
        redIEnumerator = RedShake(normalCheckView.redTransform);
        blueIEnumerator = BlueShake(normalCheckView.blueTransform);
        normalCheckView.StartCoroutine(redIEnumerator);
        normalCheckView.StartCoroutine(blueIEnumerator);
    }

    public void OnBack()
    {
        GlobalController.Instance.OnClickButton();
        normalCheckView.Hide();
    }

    public void OnClose()
    {
        GlobalController.Instance.OnClickButton();
    }

    public Transform GetBlue()
    {
        return normalCheckView.blueBoxTransform;
    }

    /// <summary>
    /// Restores the red target to the centre anchor, clears the readings and offsets, and stops
    /// both coroutines. It then loads the next check dialog on the home top layer and hides this
    /// view.
    /// </summary>
    public void OnFinish()
    {
        GlobalController.Instance.OnClickButton();
        normalCheckView.stepTwotrTransform.gameObject.SetActive(false);
        checkCount = 0;
        normalList.Clear();
        normalCheckView.redTransform.anchorMin = new Vector2(0.5f, 0.5f);
        normalCheckView.redTransform.anchorMax = new Vector2(0.5f, 0.5f);
        normalCheckView.redTransform.anchoredPosition = new Vector3(0, 0, 0);
        xOffset = 0;
        yOffset = 0;
        normalCheckView.StopCoroutine(redIEnumerator);
        normalCheckView.StopCoroutine(blueIEnumerator);
        Tool.LoadDialog("Check/CheckItem/BlendDetection", HomeController.Instance.GetTopLayerNode());
        normalCheckView.Hide();
    }

    public void OnHideTip()
    {
        GlobalController.Instance.OnClickButton();
        normalCheckView.tipDialogGameObject.SetActive(false);
    }

    public void OnShowTip()
    {
        GlobalController.Instance.OnClickButton();
        normalCheckView.tipDialogGameObject.SetActive(true);
    }

    /// <summary>
    /// The world-position difference is scaled by 1.75 per 28 units. A box 56 units right of the
    /// target and 14 below gives x = 3.5, y = -0.875. Counts 1 to 4 move the target to the next
    /// corner; count 5 scores the round.
    /// </summary>
    public void SetCheckData()
    {
        GlobalController.Instance.OnClickButton();

        checkCount++;

        Vector3 bluePosition = normalCheckView.blueBoxTransform.position;
        Vector3 redPosition = normalCheckView.redTransform.position;
        //开始计结果
        float x = (bluePosition.x - redPosition.x) / 28 * 1.75f;
        float y = (bluePosition.y - redPosition.y) / 28 * 1.75f;
        normalList.Add(new Vector2(x, y));

        Debug.Log("x:" + x + "--y:" + y);

        if (checkCount == 5)
        {
            //结算
            OnCompleteCheck();
        }
        else

        {
            // Each corner offset is 60 percent of half the screen minus 150, with the signs
            // picking the quadrant. A 1920 by 1080 screen gives x = ±426 and y = ±174. Counts
            // above 5 fall to default, which leaves the target in place.
            switch (checkCount)
            {
                case 1: //左上
                    xOffset = -(screenSize.x / 2 * 60 / 100 - 150);
                    yOffset = screenSize.y / 2 * 60 / 100 - 150;
                    normalCheckView.redTransform.anchoredPosition = new Vector3(xOffset, yOffset);
                    break;
                case 2: //左下
                    xOffset = -(screenSize.x / 2 * 60 / 100 - 150);
                    yOffset = -(screenSize.y / 2 * 60 / 100 - 150);
                    normalCheckView.redTransform.anchoredPosition = new Vector3(xOffset, yOffset);
                    break;
                case 3: //右上
                    xOffset = screenSize.x / 2 * 60 / 100 - 150;
                    yOffset = screenSize.y / 2 * 60 / 100 - 150;
                    normalCheckView.redTransform.anchoredPosition = new Vector3(xOffset, yOffset);
                    break;
                case 4: //右下
                    xOffset = screenSize.x / 2 * 60 / 100 - 150;
                    yOffset = -(screenSize.y / 2 * 60 / 100 - 150);
                    normalCheckView.redTransform.anchoredPosition = new Vector3(xOffset, yOffset);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Each axis value is labelled by its sign: x is BI when positive and BO when negative; y is
    /// L/R when positive and R/L when negative; an exact zero shows 0. Values with a magnitude
    /// above 10 count as invalid and are left out of the sums.
    /// </summary>
    public void OnCompleteCheck()
    {
        //结算
        float xSum = 0;
        float ySum = 0;

        int xInvalidCount = 0;
        int yInvalidCount = 0;

        float xAvg = 0;
        float yAvg = 0;

        string xLabel = "0";
        string yLabel = "0";

        for (int i = 0; i < normalList.Count; i++)
        {
            xLabel = normalList[i].x == 0 ? "0" : normalList[i].x > 0 ? "BI" : "BO";
            yLabel = normalList[i].y == 0 ? "0" : normalList[i].y > 0 ? "L/R" : "R/L";

            if (Math.Abs(normalList[i].x) > 10)
            {
                xInvalidCount++;
            }
            else
            {
                xSum += normalList[i].x;
            }

            if (Math.Abs(normalList[i].y) > 10)
            {
                yInvalidCount++;
            }
            else
            {
                ySum += normalList[i].y;
            }

            switch (i)
            {
                case 0: //中间
                    normalCheckView.middleCenterHorizontalText.text =
                        xLabel == "0" ? xLabel : xLabel + " " + Math.Abs(normalList[i].x).ToString("f2");
                    normalCheckView.middleCenterVerticalText.text =
                        yLabel == "0" ? yLabel : yLabel + " " + Math.Abs(normalList[i].y).ToString("f2");
                    break;
                case 1: //左上
                    normalCheckView.leftTopHorizontalText.text =
                        xLabel == "0" ? xLabel : xLabel + " " + Math.Abs(normalList[i].x).ToString("f2");
                    normalCheckView.leftTopVerticalText.text =
                        yLabel == "0" ? yLabel : yLabel + " " + Math.Abs(normalList[i].y).ToString("f2");
                    break;
                case 2: //左下
                    normalCheckView.leftBottomHorizontalText.text =
                        xLabel == "0" ? xLabel : xLabel + " " + Math.Abs(normalList[i].x).ToString("f2");
                    normalCheckView.leftBottomVerticalText.text =
                        yLabel == "0" ? yLabel : yLabel + " " + Math.Abs(normalList[i].y).ToString("f2");
                    break;
                case 3: //右上
                    normalCheckView.rightTopHorizontalText.text =
                        xLabel == "0" ? xLabel : xLabel + " " + Math.Abs(normalList[i].x).ToString("f2");
                    normalCheckView.rightTopVerticalText.text =
                        yLabel == "0" ? yLabel : yLabel + " " + Math.Abs(normalList[i].y).ToString("f2");
                    break;
                case 4: //右下
                    normalCheckView.rightBottomHorizontalText.text =
                        xLabel == "0" ? xLabel : xLabel + " " + Math.Abs(normalList[i].x).ToString("f2");
                    normalCheckView.rightBottomVerticalText.text =
                        yLabel == "0" ? yLabel : yLabel + " " + Math.Abs(normalList[i].y).ToString("f2");
                    break;
            }
        }

        Debug.Log("xInvalidCount :" + xInvalidCount);
        Debug.Log("yInvalidCount :" + yInvalidCount);

        // The divisor is five minus the invalid count, so exactly five readings are assumed. For x
        // readings 2, -1, 12, 3, 0, the 12 is invalid, the sum is 4, and 4 / 4 = 1 is shown as BI
        // 1.00.
        xAvg = xSum / (5 - xInvalidCount);
        yAvg = ySum / (5 - yInvalidCount);
        Debug.Log("xAvg :" + xAvg);
        Debug.Log("yAvg :" + yAvg);
        // Three or more invalid readings show a fixed label and store the string 999. With all
        // five invalid, the average is 0 / 0, which gives NaN; this branch catches that case.
        if (xInvalidCount >= 3)
        {
            normalCheckView.avgHorizontalText.text = "显斜";
            CheckDialogController.Instance.checkData.horizontal = "999";
        }
        else if (!float.IsNaN(xAvg))
        {
            xLabel = xAvg == 0 ? "0" : xAvg > 0 ? "BI" : "BO";
            normalCheckView.avgHorizontalText.text =
                xLabel == "0" ? xLabel : xLabel + " " + Math.Abs(xAvg).ToString("f2");
            CheckDialogController.Instance.checkData.horizontal = xAvg.ToString("f2");
        }
        else
        {
            normalCheckView.avgHorizontalText.text = "0";
            CheckDialogController.Instance.checkData.horizontal = "0";
        }

        if (yInvalidCount >= 3)
        {
            normalCheckView.avgVerticalText.text = "显斜";
            CheckDialogController.Instance.checkData.vertical = "999";
        }
        else if (!float.IsNaN(yAvg))
        {
            yLabel = yAvg == 0 ? "0" : yAvg > 0 ? "L/R" : "R/L";
            normalCheckView.avgVerticalText.text =
                yLabel == "0" ? yLabel : yLabel + " " + Math.Abs(yAvg).ToString("f2");
            CheckDialogController.Instance.checkData.vertical = yAvg.ToString("f2");
        }
        else
        {
            normalCheckView.avgVerticalText.text = "0";
            CheckDialogController.Instance.checkData.vertical = "0";
        }

        normalCheckView.stepTwotrTransform.gameObject.SetActive(true);
        // These numeric fields take the average of the valid readings even when the strings above
        // hold 999. A NaN average becomes 0.
        CheckDialogController.Instance.checkData.RealyHorizontal = float.IsNaN(xAvg) ? 0 : xAvg;
        CheckDialogController.Instance.checkData.RealyVertical = float.IsNaN(yAvg) ? 0 : yAvg;
    }

    public void ResetUI()
    {
        normalCheckView.stepTwotrTransform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called each frame by the view. A held arrow key moves the box 6 units on one axis, with
    /// priority Up, Left, Right, Down, and the position is clamped to half the screen each way.
    /// Otherwise the box follows the mouse if allowed. Keypad Enter or Return confirms a reading.
    /// </summary>
    public void Update()
    {
        if ((Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.LeftArrow) ||
            Input.GetKey(KeyCode.RightArrow)) && KeyMove)
        {
            MouseMove = false;
            
            var pos = normalCheckView.blueBoxTransform.localPosition;
            if (Input.GetKey(KeyCode.UpArrow))
            {
                pos.y += moveDistance;
            }
            else if (Input.GetKey(KeyCode.LeftArrow))
            {
                pos.x -= moveDistance;
            }
            else if (Input.GetKey(KeyCode.RightArrow))
            {
                pos.x += moveDistance;
            }
            else if (Input.GetKey(KeyCode.DownArrow))
            {
                pos.y -= moveDistance;
            }

            normalCheckView.blueBoxTransform.localPosition =
                new Vector3(Mathf.Clamp(pos.x, -Screen.width / 2, Screen.width / 2),
                    Mathf.Clamp(pos.y, -Screen.height / 2, Screen.height / 2), 0);
        }
        else if(MouseMove)
        {
            normalCheckView.blueBoxTransform.position = Input.mousePosition;
        }

        if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
        {
            SetCheckData();
        }
    }

    /// <summary>
    /// Starts a fresh round each time the view is shown, with the target centred and the tip open.
    /// The Windows editor and player get pointer control back and hide the direction pad and
    /// confirm button. Android and iPhone show them; other platforms keep their previous state.
    /// </summary>
    public void OnEnable()
    {
        checkCount = 0;
        normalList.Clear();
        normalCheckView.redTransform.anchorMin = new Vector2(0.5f, 0.5f);
        normalCheckView.redTransform.anchorMax = new Vector2(0.5f, 0.5f);
        normalCheckView.redTransform.anchoredPosition = new Vector3(0, 0, 0);

        xOffset = 0;
        yOffset = 0;
        normalCheckView.StartCoroutine(redIEnumerator);
        normalCheckView.StartCoroutine(blueIEnumerator);

        OnShowTip();

        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer)
        {
            normalCheckView.Directions.SetActive(true);
            normalCheckView.confirmButton.gameObject.SetActive(true);
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            MouseMove = true;
            normalCheckView.Directions.SetActive(false);
            normalCheckView.confirmButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Places the target at a random x offset of -5 to 4 around xOffset, since Next excludes its
    /// upper bound. The loop runs until a coroutine stop ends it.
    /// </summary>
    public IEnumerator RedShake(RectTransform transform)
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            transform.anchoredPosition = new Vector3(random.Next(-5, 5) + xOffset, yOffset);
        }
    }

    /// <summary>
    /// Jitters only the child image. The box that SetCheckData measures does not move.
    /// </summary>
    public IEnumerator BlueShake(RectTransform transform)
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            transform.anchoredPosition = new Vector3(random.Next(-5, 5), 0);
        }
    }

    /// <summary>
    /// The confirm button acts the same as the Enter key in Update.
    /// </summary>
    private void InitButtonClick()
    {
        normalCheckView.backButton.onClick.AddListener(OnBack);
        normalCheckView.finishButton.onClick.AddListener(OnFinish);
        normalCheckView.confirmButton.onClick.AddListener(SetCheckData);
        normalCheckView.maskLayerButton.onClick.AddListener(OnHideTip);
        normalCheckView.tipCloseButton.onClick.AddListener(OnHideTip);
        normalCheckView.tipButton.onClick.AddListener(OnShowTip);
    }
}
