using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The first-run guide on the Common object. A frame points at the next thing to press; the guide runs once a
/// session (GlobalController.isStartGuide), the red-blue (Fuse) hint once a session (isFuseGuide).
/// </summary>
public class GuideController : MonoBehaviour
{
    public static GuideController Instance;

    private GameObject guideLayer;
    private Transform frame;
    private GameObject fuseGuide;

    void Awake()
    {
        Instance = this;
        guideLayer = transform.Find("GuideLayer").gameObject;
        frame = transform.Find("GuideLayer/Frame");
        fuseGuide = transform.Find("FuseGuide").gameObject;
        transform.Find("FuseGuide/CloseButton").GetComponent<Button>().onClick.AddListener(() => fuseGuide.SetActive(false));
    }

    /// <summary>
    /// show puts the frame over target (a dialog opening hides it); isFinish ends the guide.
    /// </summary>
    public void ShowGuide(bool show, Image target, int step, bool isFinish)
    {
        if (GlobalController.Instance.isStartGuide != 0)
        {
            return;
        }
        if (isFinish)
        {
            GlobalController.Instance.isStartGuide = 1;
        }
        guideLayer.SetActive(show && target != null && !isFinish);
        if (guideLayer.activeSelf)
        {
            frame.position = target.transform.position;
        }
    }

    public void ShowFuseGuide()
    {
        if (GlobalController.Instance.isFuseGuide == 0)
        {
            GlobalController.Instance.isFuseGuide = 1;
            fuseGuide.SetActive(true);
        }
    }
}
