using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loading screen. The scene loads one frame after the call, once AdsManager has put this screen
/// on its canvas.
/// </summary>
public class Loading : MonoBehaviour
{
    public void LoadScene(string name)
    {
        StartCoroutine(LoadNextFrame(() => SceneManager.LoadScene(name)));
    }

    public void LoadScene(int index)
    {
        StartCoroutine(LoadNextFrame(() => SceneManager.LoadScene(index)));
    }

    IEnumerator LoadNextFrame(Action load)
    {
        AdsManager.Instance.OnLoading();
        yield return null;
        load();
    }
}
