/*
 * Holds app-wide state and services on one persistent MonoBehaviour, reached through the static
 * Instance that Awake sets. It keeps the user's data, the game and training lists, the page and
 * index caches, and flags that other screens read and write. It loads scenes, either directly or
 * through LoadingScene, and plays click and voice audio. It shows a loading overlay that
 * FixedUpdate hides after five seconds, drives reconnect timing and caches UI materials. The click
 * sound and the overlay changes run as actions queued through ToolLoom.QueueOnMainThread.
 */
using Scripts.Entity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;
using Scripts.NetWork;
using Custom;
using System.Text;
using System.IO;
using System.Collections;

public class GlobalController : MonoBehaviour
{
    public static GlobalController Instance;

    public AudioSource MusicSource;
    public AudioSource SoundSource;
    public GameObject LoadingLayer;
    public Text LogText;
    public Text RuntimeMsgText;


    public string BaseDataPath;

    public bool IsLogin = false;
    public UserState UserState;
    public UserProfile UserProfile;
    public UserInfo UserInfo;
    public ClinicInfo ClinicInfo;

    public ParamSetting paramSetting;
    public GameInfo GameInfo;
    public GaborData GameGaborInfo;
    public string GameGaborFilterInfo = string.Empty;
    public string GameGaborFilterArg = string.Empty;
    public List<RankItem> RankList;
    public RankItem UserRank;

    public int TargetTypeId = -1;
    public int TargetDirId = -1;

    public Dictionary<uint, List<UserGame>> AllUserGame;

    public List<UserTrain> AllTrainList;

    public List<UserGame> UserGames;

    public OpenIdData IsHaveOpenId;
    public MsgInfo msgInfo;
    public DailyTaskOptions DailyTaskOptions = new DailyTaskOptions();

    public int CurrrentDirc{
        get
        {
            Debug.Log($"CurrrentDirc==>{mCurrentDirc}");
            return mCurrentDirc;
        }
        set
        {
            Debug.Log($"CurrrentDirc<=={value}");
            mCurrentDirc = value;
        }
    }

    public bool IsGameCheck = false;

    private int mCurrentDirc = 0;

    /// <summary>
    /// Seconds left before a shown loading overlay is hidden automatically; ShowLoading resets this
    /// to 5.
    /// </summary>
    private float timeOutLine = 5;

    private bool isShowLoading = false;

    public uint isStartGuide;
    public uint isFuseGuide;
    public uint isGuide;
    public bool isTodayAllFinish = true;

    public bool isReConnect = false;
    public float reConnectTime = 0;
    public int reConnectTimes = 0;//连接次数

    public float FpsMeasuringDelta = 0.1f;
    public bool isFinishTrain;
    public bool isSubmiteData;
    public bool isDetection;

    public bool isPlayAudio = false;

    public float accuracy =0;

    private Dictionary<uint, List<uint>> mCacheGameInfoIndexListDict;
    private Dictionary<uint, int> mCahceCurPageDict;

    public Action onTrainingExite;//训练退出事件

    public Action<WeChatUserInfo> WeChatAuthCallBack;

    private Dictionary<string,Material> mNameMaterialCacheDict = new Dictionary<string,Material>();

    private GlobalController() { }

    private void Awake()
    {
        Instance = this;
        Screen.SetResolution(1920, 1080, true);
        // Keeps the object named Common alive across scene loads.
        DontDestroyOnLoad(GameObject.Find("Common"));

        AllUserGame = new Dictionary<uint, List<UserGame>>();
        InitBaseDataPath();
        GameInfo = new GameInfo();

        LogText.text = "";
        timePassed = 0;

        mCacheGameInfoIndexListDict = new Dictionary<uint, List<uint>>();
        mCahceCurPageDict = new Dictionary<uint, int>();

        IsLogin = false;
    }

    /// <summary>
    /// Stores or overwrites the remembered page for a type. The pair of type 0 and page 10086
    /// instead empties every stored page, including the one just written.
    /// </summary>
    public void SetCahcePage(uint type, int currentPage)
    {
        if (!mCahceCurPageDict.ContainsKey(type))
        {
            mCahceCurPageDict.Add(type, currentPage);
        }
        else 
        {
            mCahceCurPageDict[type] = currentPage;
        }

        if (type == 0 && currentPage == 10086)
        {
            mCahceCurPageDict.Clear();
        }
    }

    public int GetCahcePage(uint type)
    {
        int currentPage = 1;

        if (mCahceCurPageDict.ContainsKey(type))
        {
            currentPage = mCahceCurPageDict[type];
        }

        return currentPage;
    }

    /// <summary>
    /// Appends the index to the type's list, keeping duplicates and order. Type 0 with index 10086
    /// clears every list after the append.
    /// </summary>
    public void SetCacheGameInfoIndex(uint type, uint index)
    {
        if (!mCacheGameInfoIndexListDict.ContainsKey(type))
        {
            mCacheGameInfoIndexListDict.Add(type, new List<uint>());
        }

        mCacheGameInfoIndexListDict[type].Add(index);

        if (type == 0 && index == 10086)
        {
            mCacheGameInfoIndexListDict.Clear();
        }
    }

    public List<uint> GetCacheGameInfoIndexList(uint type)
    {
        if (mCacheGameInfoIndexListDict.ContainsKey(type))
        {
            // Returns the stored list itself, so callers that change it also change the cache. An
            // unknown type gives null, not an empty list.
            return mCacheGameInfoIndexListDict[type];
        }

        return null;
    }

    private void InitBaseDataPath()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.WindowsPlayer:
                // On Windows the data folder sits under the process working directory; every other
                // platform uses Application.persistentDataPath. The folder is created if it is
                // absent.
                BaseDataPath = Environment.CurrentDirectory + "/AppData/";
                break;
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
            default:
                BaseDataPath = Application.persistentDataPath + "/AppData/";
                break;
        }
        if (!Directory.Exists(BaseDataPath))
        {
            Directory.CreateDirectory(BaseDataPath);
        }
    }

    private void Start()
    {
        LoadingLayer.SetActive(true);
        // Sets up the spinner's endless linear rotation tween once, turning it 180 degrees per 5
        // seconds, then queues hiding the overlay.
        LoadingLayer.transform.Find("Image").DORotate(new Vector3(0, 0, 180), 5, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
        HideLoading();

        StartCoroutine(LogFPS());
    }

    public static void StartScene(string sceneName)
    {
        Debug.Log("LoadScene---" + sceneName);
        SceneManager.LoadSceneAsync(sceneName);
    }

    /// <summary>
    /// Hands the target scene and callback to LoadingController before switching to LoadingScene,
    /// so the loading scene can read them. The Extension variant differs only in setting
    /// IsBundleScene to true.
    /// </summary>
    public static void LoadSceneWithLoading(string sceneName, System.Action<AsyncOperation> complete = null)
    {
        LoadingController.Instance.PreloadSceneName = sceneName;
        LoadingController.Instance.Complete = complete;
        LoadingController.Instance.IsBundleScene = false;
        SceneManager.LoadSceneAsync("LoadingScene");
    }

    public static void LoadSceneWithLoadingExtension(string sceneName, System.Action<AsyncOperation> complete = null)
    {
        LoadingController.Instance.PreloadSceneName = sceneName;
        LoadingController.Instance.Complete = complete;
        LoadingController.Instance.IsBundleScene = true;
        SceneManager.LoadSceneAsync("LoadingScene");
    }

    public void OnClickButton()
    {
        ToolLoom.QueueOnMainThread(() =>
        {
            // Loads the click clip on every call and plays it as a one-shot, so overlapping clicks
            // do not cut each other off.
            AudioClip audioClip = Resources.Load<AudioClip>("Audio/Click");
            SoundSource.PlayOneShot(audioClip);
        });
    }

    public void PlayVoice(string voice)
    {
        SoundSource.clip = null;
        AudioClip audioClip = Resources.Load<AudioClip>("Audio/Gold");
        SoundSource.PlayOneShot(audioClip);
    }

    public void PlayVoice(AudioClip clip)
    {
        // Stops whatever the sound source is playing and makes this clip its main clip, so a new
        // voice replaces the previous one instead of overlapping it.
        SoundSource.Stop();
        SoundSource.clip = clip;
        SoundSource.Play();
    }

    public void HideLoading()
    {
        ToolLoom.QueueOnMainThread(() =>
        {
            isShowLoading = false;
            LoadingLayer.SetActive(false);
        });
    }


    public void ShowLoading(string loadingMsg="")
    {
        ToolLoom.QueueOnMainThread(() =>
        {
            timeOutLine = 5f;
            isShowLoading = true;
            LoadingLayer.SetActive(true);
            LoadingLayer.transform.Find("LoadingText").GetComponent<Text>().text = loadingMsg;
        });
    }

    public void Log(object msg)
    {
        // Appends to the on-screen log, so the text accumulates until something resets it.
        // LogRuntimeMsg replaces its text instead.
        LogText.text += msg.ToString() + "\n";
        Debug.Log(msg.ToString());
    }

    public void LogRuntimeMsg(object msg)
    {
        RuntimeMsgText.text = msg.ToString() + "\n";
    }

    public string LimitChar(string input, int limit)
    {
        // Drops the last character until the string's byte count under Encoding.Default is within
        // the limit, re-encoding on each pass. With one byte per ASCII letter, abcdef with a limit
        // of 4 becomes abcd. A negative limit reaches Substring on an empty string and throws.
        while (Encoding.Default.GetBytes(input).Length > limit)
        {
            input = input.Substring(0, input.Length - 1);
        }
        return input;
    }

    //=========================================FPS====================================================

    void FixedUpdate()
    {
        // Counts fixed steps and their elapsed time, and once more than FpsMeasuringDelta has
        // passed it divides the two and restarts. With 0.03-second steps, the fourth step gives
        // 0.12 > 0.1, so fps = 4 / 0.12 ≈ 33.3.
        frameCount++;
        timePassed += Time.deltaTime;

        if (timePassed > FpsMeasuringDelta)
        {
            fps = frameCount / timePassed;
            timePassed = 0;
            frameCount = 0;
        }
        // While the overlay is shown the countdown runs. At zero, HideLoading is requested on
        // every step until the queued action clears isShowLoading.
        if (isShowLoading)
        {
            timeOutLine -= Time.deltaTime;
            if (timeOutLine <= 0)
            {
                HideLoading();
            }
        }

        // Accumulates fixed time while reconnecting and asks NetHelper to reconnect once 10
        // seconds have built up.
        if (isReConnect)
        {
            reConnectTime += Time.fixedDeltaTime;
            if (reConnectTime>=10)
            {
                NetHelper.Instance.TimeReConnect();
            }
        }
    }

    IEnumerator LogFPS()
    {
        while (true)
        {
            // Pushes the latest fps value to the runtime message text ten times a second for as
            // long as the coroutine runs.
            yield return new WaitForSeconds(0.1f);
            LogRuntimeMsg("FPS:" + fps);
        }
    }

    public void SubmitTrainData(uint playtime, uint accuracy, uint score)
    {
        NetHelper.Instance.SubmitTrainData(playtime, accuracy, score);
    }

    private float timePassed;
    private int frameCount;
    private float fps;

    public void ChangeUIMaterail(Image image, string materialPathName)
    {

        if (image==null)
        {
            Debug.Log($"ChangeUIMaterail image==null materialPathName:{materialPathName}");
            return;
        }

        if (mNameMaterialCacheDict == null)
        {
            mNameMaterialCacheDict = new Dictionary<string, Material>();
        }

        Material mat;

        // Loads a path once and caches the result even when it is null. A missing material is then
        // reported on each later call without another Resources.Load.
        if (!mNameMaterialCacheDict.TryGetValue(materialPathName,out mat))
        {
            mat = Resources.Load<Material>(materialPathName);
            mNameMaterialCacheDict.Add(materialPathName, mat);
        }

        if (mat != null)
        {
            image.material = mat;
        }
        else
        {
            Debug.LogError($"can not load material with path:{materialPathName}");
        }
    }

    void OnDestroy()
    {
        mNameMaterialCacheDict?.Clear();
    }
}
