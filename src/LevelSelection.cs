/*
 * Builds the level list in Awake. For each build scene whose file name starts with "Level" and has
 * a PlayerPrefs key, it spawns a button and counts it in unlockedLevels. Button clicks forward the
 * level name to onChooseLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Linq;

public class LevelSelection : MonoBehaviour {
    
    public LevelButton buttonPrefab;

    public int unlockedLevels { get; private set; }

    public Action<string> onChooseLevel;
    public void Awake()
    {
        for (int i = 0; i < SceneManager.sceneCountInBuildSettings; i++)
        {
            var path = SceneUtility.GetScenePathByBuildIndex(i);
            // For example, "Assets/Scenes/Level 3.unity" becomes "Level 3".
            var sceneName = path.Split('/').Last().Split('.').First();
            if (sceneName.StartsWith("Level") && PlayerPrefs.HasKey(sceneName))
            {
                var button = Instantiate(buttonPrefab, transform);
                button.levelName = sceneName;
                button.onClick = (levelName) => {
                    onChooseLevel(levelName);
                };
                unlockedLevels++;
            }
        }
    }
}
