/*
 * Loads the "loading" scene additively, waits for the global download-over message, then unloads
 * that scene and starts asset instantiations: three fired at once and ten issued one by one from a
 * coroutine.
 */
using Blowfire.Utility.Runtime.Message;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Melnetro.AssetManager.Test;

public class AssetManagerTest : MonoBehaviour
{
    private Scene _scene;
    private void Start()
    {
        // Keeps this object across scene loads so the listener and coroutine outlive scene
        // changes.
        DontDestroyOnLoad(this);
        GlobalMessage.Instance.AddListener(UILoadingView.DOWNLOAD_OVER, NextTest);
        // Additive mode keeps the current scene, and the handle is kept so NextTest can unload it.
        _scene = SceneManager.LoadScene("loading", new LoadSceneParameters
        {
            loadSceneMode = LoadSceneMode.Additive
        });
    }
    
    private void NextTest()
    {
        Debug.Log("UnloadSceneAsync");
        SceneManager.UnloadSceneAsync(_scene);
        AssetManagerFacade.InstantiateAsync("Player/Default");
        AssetManagerFacade.InstantiateAsync("Player/Man");
        AssetManagerFacade.InstantiateAsync("Player/Man");
        StartCoroutine(TestCoroutine());
    }
    
    private IEnumerator TestCoroutine()
    {
        for (int i = 0; i < 10; i++)
        {
            // Each result is yielded before the next call starts.
            yield return AssetManagerFacade.InstantiateAsync("Player/Man");
        }
    }
}
