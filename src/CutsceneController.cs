/*
 * Waits up to 64 seconds, or until a left click or Escape, then spawns a scene switcher that fades
 * to black and loads build index 0.
 */
using System.Collections;
using UnityEngine;

public class CutsceneController : MonoBehaviour {

    public SceneSwitchingBehaviour switcherPrefab;

    public IEnumerator Start() {
        float done = Time.time + 64f;

        while (Time.time < done) {
            if (Input.GetMouseButtonDown(0))
                break;
            if (Input.GetKeyDown(KeyCode.Escape))
                break;
            yield return null;
        }

        SceneSwitchingBehaviour switcher = Instantiate(switcherPrefab);
        switcher.SwitchToScene(0, 0.5f, Color.black);
    }
}
