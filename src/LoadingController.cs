/*
 * Update polls every frame. Once a scene name is set and the active scene is LoadingScene, it
 * clears the name and starts LoadScene. LoadScene steps the slider and percent text from 0 to 100
 * in steps of 5, one per frame, over 21 frames. It then loads the target scene asynchronously and
 * passes the finished operation to Complete.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Kept on the Common object: once "LoadingScene" is active it runs that scene's progress (CutsceneProgress) to 100%,
/// loads PreloadSceneName, then calls Complete.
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
            // Cleared before the coroutine starts, so the next frame's check fails and the load
            // starts only once.
            PreloadSceneName = null;
            StartCoroutine(LoadScene(sceneName));
        }
    }

    private IEnumerator LoadScene(string sceneName)
    {
        Transform progress = CutsceneProgress.Instance.transform;
        for (int percent = 0; percent <= 100; percent += 5)
        {
            // Relies on sibling order: child 0 of CutsceneProgress must hold a Slider, and child 2
            // a Text.
            progress.GetChild(0).GetComponent<Slider>().value = percent / 100f;
            progress.GetChild(2).GetComponent<Text>().text = percent + "%";
            yield return null;
        }
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
        yield return operation;
        // Complete is not cleared here, so the same callback runs again on a later load unless it
        // is replaced.
        Complete?.Invoke(operation);
    }
}
