/*
 * Lazily creates a singleton: the first read of Instance builds a GameObject with this component
 * and keeps it across scene loads.
 */
using UnityEngine;

public class MethTool : MonoBehaviour
{

    private static MethTool _instance;

    public static MethTool Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("MethTool");
                _instance = go.AddComponent<MethTool>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }





}
