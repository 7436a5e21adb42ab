/*
 * Runs a level's lifecycle. It marks the scene unlocked and reports its start, and handles the
 * restart, menu and editor-only win keys. On death or win it reports the result and runs a
 * coroutine that ends in a scene switch. Death shows a nine-step continue countdown, where a click
 * restarts the level. A win freezes the ship and moves to the next build index, or back to 0 after
 * the last one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {
	
    public static LevelManager Instance = null;
	public SceneSwitchingBehaviour sceneSwithcerPrefab;
	public Text levelText;
	public Text continueText;
	public Text countdownText;

	private static object fogtweenID;

    public void Awake() {
		Instance = this;
    }

	public void Start() {
		// LevelSelection checks this key with HasKey to list the level, and it never reads the
		// value.
		PlayerPrefs.SetString(SceneManager.GetActiveScene().name, "unlocked");
		AnalyticsManager.SendLevelStartedEvent(SceneManager.GetActiveScene().name);
	}

	public void Update () {
		if (Input.GetKeyDown(KeyCode.F2)) {
			GoToLevel(SceneManager.GetActiveScene().buildIndex, Color.white);
		}

		if (Input.GetKeyDown(KeyCode.Escape)) {
			GoToLevel(0, Color.white);
		}

		if (Input.GetKeyDown(KeyCode.F5) && Application.isEditor) {
			LevelManager.Instance.WinLevel();
		}
	}

	public void GoToLevel(int level, Color fadeColor, float fadeDuration = 0.5f) {
		var switcher = Instantiate(sceneSwithcerPrefab);
		switcher.SwitchToScene(level, fadeDuration, fadeColor);
	}

	public void Died() {
		AnalyticsManager.SendLevelEndedEvent(SceneManager.GetActiveScene().name, didWin: false);
		StartCoroutine(ContinueSequence());
	}

	IEnumerator ContinueSequence () {
		continueText.enabled = true;
		continueText.transform.localScale = new Vector3(3, 1, 1);
		continueText.color = new Color(0, 0, 0, 0);

		continueText.transform.DOScaleX(1, 0.3f).SetEase(Ease.OutSine);
		continueText.DOColor(Color.yellow, 0.3f).SetEase(Ease.OutSine);
		countdownText.enabled = true;
		// Each pass shows a digit and waits one second, checking for a click every frame. Nine
		// passes without a click send the player to build index 0.
		int counter = 9;
		while (counter > 0) {
			countdownText.text = counter.ToString("D");
			Sequence seq = DOTween.Sequence();
			// Steps are placed by time rather than by call order: the digit fades out at 0.5 s and
			// returns to yellow at 1 s, so each digit blinks.
			seq.Insert(1f , countdownText.DOColor(Color.yellow, 0.1f).SetEase(Ease.OutSine));
			seq.Insert(0.5f , countdownText.DOColor(new Color(0, 0, 0, 0), 0.1f).SetEase(Ease.InSine));

			float waitUntil = Time.time + 1;
			while (Time.time < waitUntil) {
				yield return null;
				if (Input.GetMouseButtonDown(0)) {
					continueText.transform.DOScaleX(3, 0.3f).SetEase(Ease.OutSine);
					continueText.DOColor(new Color(0, 0, 0, 0), 0.3f).SetEase(Ease.OutSine);
					GoToLevel(SceneManager.GetActiveScene().buildIndex, Color.white);
					yield break;
				}
			}

			counter--;
		}

		GoToLevel (0, Color.white);
	}

	public void WinLevel()
	{
        AnalyticsManager.SendLevelEndedEvent(SceneManager.GetActiveScene().name, didWin: true);
		StartCoroutine(WinSequence());		
	}

	IEnumerator WinSequence()
	{
		ShipMovement.Instance.DisableColliders();
		ShipMovement.Instance.enabled = false;
		Ghost.Instance.transform.DOScaleX(0, 0.5f).SetEase(Ease.Flash);
		Camera.main.transform.SetParent(null);

		Camera.main.DOFieldOfView(150, 1f).SetEase(Ease.OutSine);
		yield return new WaitForSeconds(0.5f);

		int currentIndex = SceneManager.GetActiveScene().buildIndex;
		int sceneCount = SceneManager.sceneCountInBuildSettings;
		// For example, with 5 scenes, index 4 is the last, so the game returns to index 0 with a
		// magenta fade.
		if (currentIndex + 1 == sceneCount)
		{
			GoToLevel (0, Color.magenta);
		}
		else
		{
			GoToLevel(currentIndex + 1, Color.white);
		}
	}

	public static AudioSource PlaySound(AudioClip clip, Transform parent, int volume)
	{
		// Builds a one-shot positional sound at the parent's origin: full 3D blend, linear falloff
		// to silence at 50 units, and the object is destroyed after clip.length seconds.
		var go = new GameObject("Sound " + clip.name);
        var audio = go.AddComponent<AudioSource>();
        audio.clip = clip;
        audio.volume = volume;
        audio.rolloffMode = AudioRolloffMode.Linear;
        audio.maxDistance = 50;
        audio.spatialBlend = 1;
        audio.playOnAwake = false;
		audio.Play();
		Destroy(go, clip.length);
		go.transform.SetParent(parent);
		go.transform.localPosition = Vector3.zero;
		return audio;
	}
}
