/*
 * Fills one game row of a training record from a TrainRecordGame: start time, game name, play time
 * as mm:ss, a parameter text and accuracy as a percentage. The parameter text depends on the
 * training type, which it reads from the TrainRecordTypeItemView two levels up the hierarchy.
 * SetData may therefore only be called once the row sits under a type row's content node. The
 * completion column is left empty for games.
 */
using Amblyopia;
using Scripts.Entity;
using UnityEngine;
using UnityEngine.UI;

public class TrainRecordGameItemController
{
    public TrainRecordGame TrainRecordGame;

    private TrainRecordGameItemView trainRecordGameItemView;


    public void InitWithView(BaseView view)
    {
        this.trainRecordGameItemView = view as TrainRecordGameItemView;
        InitButtonClick();
    }

    public void OnEnable()
    {

    }

    public void SetData(TrainRecordGame trainRecordGame)
    {
        TrainRecordGame = trainRecordGame;
        trainRecordGameItemView.TimeText.text = Tool.GetDateTimeWithSeconds(TrainRecordGame.creattime).ToString("HH:mm:ss");
        trainRecordGameItemView.GameNameText.text = TrainRecordGame.name;
        // Seconds are split into minutes and seconds, e.g. 125 gives "02:05"; minutes above 99
        // just print more digits.
        trainRecordGameItemView.PlayTimeText.text = (TrainRecordGame.playtime / 60).ToString("00") + ":" + (TrainRecordGame.playtime % 60).ToString("00");
        string param = "";
        // The game row sits under a content node inside the type row, so parent.parent has to
        // carry TrainRecordTypeItemView; if it does not, GetComponent returns null and the next
        // line throws.
        var typeItemView = trainRecordGameItemView.transform.parent.parent.GetComponent<TrainRecordTypeItemView>();
        uint type = typeItemView.TrainRecordTypeItemController.TrainRecordType.typeid;
        switch ( type )
        {
            case 1:// 斗鸡（浮动）
                // directeye 0 and 1 each pick one eye, and any other value gets the both-eyes
                // label.
                param += trainRecordGame.directeye == 0 ? "左眼:" : (trainRecordGame.directeye == 1 ? "右眼:" : "双眼:");
                // Indexes 0 to 6 map to sizes 48 to 108 in steps of 10, each followed by a line
                // break. Other values add nothing, so the flicker text then follows the eye label
                // directly.
                switch (trainRecordGame.spatialFrequency)
                {
                    case 0:
                        param += "空间频率48*48\n";
                        break;
                    case 1:
                        param += "空间频率58*58\n";
                        break;
                    case 2:
                        param += "空间频率68*68\n";
                        break;
                    case 3:
                        param += "空间频率78*78\n";
                        break;
                    case 4:
                        param += "空间频率88*88\n";
                        break;
                    case 5:
                        param += "空间频率98*98\n";
                        break;
                    case 6:
                        param += "空间频率108*108\n";
                        break;
                }
                // Indexes 0 to 4 map to 5 down to 1 flashes per second; other values add nothing.
                switch (trainRecordGame.flickerFrequency)
                {
                    case 0:
                        param += "闪烁频率5次/秒";
                        break;
                    case 1:
                        param += "闪烁频率4次/秒";
                        break;
                    case 2:
                        param += "闪烁频率3次/秒";
                        break;
                    case 3:
                        param += "闪烁频率2次/秒";
                        break;
                    case 4:
                        param += "闪烁频率1次/秒";
                        break;
                    default:
                        break;
                }
                break;
            case 2:// 看字找朋友
                switch (trainRecordGame.directeye)
                {
                    case 0:
                        param += "左眼";
                        break;
                    case 1:
                        param += "右眼";
                        break;
                    case 2:
                        param += "双眼";
                        break;
                    default:
                        break;
                }
                break;
            case 3:// 抑制
                switch (trainRecordGame.directeye)
                {
                    case 0:
                        param += "左眼被抑制";
                        break;
                    case 1:
                        param += "右眼被抑制";
                        break;
                    case 2:
                        param += "双眼";
                        break;
                    default:
                        break;
                }
                break;
            case 4:// 融像
                switch (trainRecordGame.directeye)
                {
                    case 0:
                        param += "分开";
                        break;
                    case 1:
                        param += "辐辏";
                        break;
                    case 2:
                        param += "双眼";
                        break;
                    default:
                        break;
                }
                break;
            case 5:// 手势训练
            // These types share one fixed both-eyes label whatever directeye holds.
            case 23:// 规范调节训练视蒙
            case 24:// 交替遮盖规范调节训练
                param += "双眼";
                break;
            case 22:// 刷牌游戏视力训练与调节
                switch (trainRecordGame.directeye)
                {
                    case 0:
                        param += "左眼";
                        break;
                    case 1:
                        param += "右眼";
                        break;
                    case 2:
                        param += "双眼";
                        break;
                    default:
                        break;
                }
                break;
            // Any other type id leaves the parameter text empty.
            default:
                break;
        }
        trainRecordGameItemView.ParamText.text = param;
        // accuracy is a numeric string scaled to percent, e.g. "0.856" gives "85.6%" and "0.5"
        // gives "50%". float.Parse throws if the string is not a number in the current culture.
        trainRecordGameItemView.CorrectRateText.text = (float.Parse(TrainRecordGame.accuracy) * 100).ToString("0.##") + "%";
        trainRecordGameItemView.CompleteRateText.text = "";
    }

    /// <summary>
    /// Same mm:ss format as the play time above, e.g. 3725 gives "62:05".
    /// </summary>
    private string GetMinutesAndSeconds(uint seconds)
    {
        return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }

    private void InitButtonClick()
    {

    }
}
