using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Kept on the Common object: once "LoadingScene" is active it loads PreloadSceneName, then calls Complete.
/// </summary>
public class LoadingController : MonoBehaviour
{
    public static LoadingController Instance;

    public string PreloadSceneName;
    public Action<AsyncOperation> Complete;
    public bool IsBundleScene;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (!string.IsNullOrEmpty(PreloadSceneName) && SceneManager.GetActiveScene().name == "LoadingScene")
        {
            string sceneName = PreloadSceneName;
            PreloadSceneName = null;
            StartCoroutine(LoadScene(sceneName));
        }
    }

    private IEnumerator LoadScene(string sceneName)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
        yield return operation;
        Complete?.Invoke(operation);
    }
}
