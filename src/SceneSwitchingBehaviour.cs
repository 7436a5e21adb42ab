/*
 * Fades fadeImage from a transparent copy of fadeColor up to fadeColor, requests the scene load,
 * fades back and destroys its own object. Awake marks the object as kept across loads, so the
 * coroutine outlives the scene change.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SceneSwitchingBehaviour : MonoBehaviour {

	public Image fadeImage;

	public void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	public void SwitchToScene(int buildIndex, float fadeDuration, Color fadeColor) {
		StartCoroutine(Switch(() => SceneManager.LoadScene(buildIndex), fadeDuration, fadeColor));
	}

	public void SwitchToScene(string sceneName, float fadeDuration, Color fadeColor) {
		StartCoroutine(Switch(() => SceneManager.LoadScene(sceneName), fadeDuration, fadeColor));
	}

	IEnumerator Switch(Action loadScene, float fadeDuration, Color fadeColor) {
		Color clear = new Color(fadeColor.r, fadeColor.g, fadeColor.b, 0);
		fadeImage.color = clear;
		fadeImage.DOColor(fadeColor, fadeDuration);
		// With fadeDuration 0.5, the load is requested at 0.5 s and the switcher is destroyed at 1
		// s.
		yield return new WaitForSeconds(fadeDuration);

		loadScene();
		fadeImage.DOColor(clear, fadeDuration);
		yield return new WaitForSeconds(fadeDuration);

		Destroy(gameObject);
	}
}
