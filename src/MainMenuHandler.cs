/*
 * Drives the main menu. The start label blinks on a loop. A click anywhere either opens the level
 * list, when more than one level is unlocked, or loads Level 1 directly. After 30 seconds the menu
 * switches to build index 1 on its own, and Escape quits. The switching flag guards both LoadLevel
 * and the idle switch, so only one scene switch starts.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class MainMenuHandler : MonoBehaviour {

    public SceneSwitchingBehaviour switcherPrefab;
    public Text startButton;
    bool switching = false;

    public LevelSelection levelSelection;
    public Transform graphics;
    Sequence blinkSequence;

    public void PlayButton_Clicked() {
        // Once the list is open, clicks are ignored here, and picks arrive through onChooseLevel
        // instead.
        if (levelSelection.gameObject.activeSelf) {
            return;
        }

        blinkSequence.Kill(false);
        startButton.color = Color.yellow;
        startButton.transform.DOScaleX(3, 0.3f).SetEase(Ease.OutSine);
        startButton.DOColor(new Color(0, 0, 0, 0), 0.3f).SetEase(Ease.OutSine);
        graphics.DOMoveY(12, 0.8f).SetEase(Ease.OutSine);
        // A count of 1 or less skips the list and loads Level 1 directly.
        if (levelSelection.unlockedLevels > 1)
        {
            levelSelection.gameObject.SetActive(true);
            levelSelection.transform.localScale = new Vector3(3, 1, 1);
            var buttonGroup = levelSelection.GetComponent<CanvasGroup>();
            buttonGroup.alpha = 0;

            levelSelection.transform.DOScaleX(1, 0.3f).SetEase(Ease.OutSine);
            buttonGroup.DOFade(1, 0.3f).SetEase(Ease.OutSine);
            levelSelection.onChooseLevel = LoadLevel;
        }
        else
        {
            LoadLevel("Level 1");
        }

    }

    void LoadLevel(string levelName) {
		if (switching)
			return;
		switching = true;
        levelSelection.transform.DOScaleX(3, 0.3f).SetEase(Ease.OutSine);
        var buttonGroup = levelSelection.GetComponent<CanvasGroup>();
        buttonGroup.DOFade(0, 0.3f).SetEase(Ease.OutSine);
        SceneSwitchingBehaviour switcher = Instantiate(switcherPrefab);
		switcher.SwitchToScene(levelName, 0.5f, Color.white);
	}

    public void Update () {
        if (Input.GetMouseButtonDown(0)) {
            PlayButton_Clicked();
        }

        // timeSinceLevelLoad counts from when the menu loaded, so clicks do not reset this
        // 30-second switch.
        if (Time.timeSinceLevelLoad > 30 && !switching) {
			SceneSwitchingBehaviour switcher = Instantiate(switcherPrefab);
			switcher.SwitchToScene(1, 0.5f, Color.black);
			switching = true;
            enabled = false;
        }

		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
    }

    public void Start()
    {
        PlayerPrefs.SetString("Level 1", "unlocked");
        levelSelection.gameObject.SetActive(false);

        blinkSequence = DOTween.Sequence();
        blinkSequence.Insert(1, startButton.DOColor(new Color(0, 0, 0, 0), 0.1f));
        blinkSequence.Insert(2, startButton.DOColor(Color.yellow, 0.1f));
        // -1 loops forever: the label hides at 1 s and shows at 2 s on each cycle, until
        // PlayButton_Clicked kills the sequence.
        blinkSequence.SetLoops(-1);
    }
}
