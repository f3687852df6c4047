using UnityEngine;
using System;
using System.Collections;
using Bigfoot;

/// <summary>
/// Loads scenes. Kept across loads, so that the configuration a level was opened with reaches the new
/// scene after its Start calls.
/// </summary>
public class GeneralEventSystem : Singleton<GeneralEventSystem> {

    public static Action<ISceneDTO> OnLevelFinishedLoadingWithConfigEvent;
    public void LevelFinishedLoadingWithConfig(ISceneDTO config) { if (OnLevelFinishedLoadingWithConfigEvent != null) { OnLevelFinishedLoadingWithConfigEvent(config); } }

    void Awake() {
        DontDestroyOnLoad(gameObject);
    }

    public void LoadLevel(string levelName, ISceneDTO config = null) {
        StartCoroutine(Load(levelName, config));
    }

    IEnumerator Load(string levelName, ISceneDTO config) {
        Application.LoadLevel(levelName);
        // The scene changes at the end of this frame, and its objects start on the next one.
        yield return new WaitForEndOfFrame();
        yield return null;
        if (config != null) {
            LevelFinishedLoadingWithConfig(config);
        }
    }
}
