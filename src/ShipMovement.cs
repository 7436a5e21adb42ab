/*
 * Flies the ship forward at a fixed speed, steered by two input axes, and logs each frame's pose
 * to the ghost. Touching a Finish-tagged collider wins; anything else stops the ship, plays the
 * crash sound and reports the death.
 */
using UnityEngine;

public class ShipMovement : MonoBehaviour {
	public static ShipMovement Instance;
	public ParticleSystem streamEffect;
	public AudioClip crashSound;

	public float forwardSpeed = 10;
	public float steerSpeed = 2;

	public void Awake() {
		Instance = this;
	}

	public void Update() {
		// Speeds are per second: at 30 fps this is 1/3 unit forward per frame.
		transform.position += new Vector3(Input.GetAxis("Horizontal") * steerSpeed, Input.GetAxis("Vertical") * steerSpeed, forwardSpeed) * Time.deltaTime;
		Ghost.Instance.AddStep(transform.position, transform.rotation, Time.time, streamEffect.isPlaying);
	}

	public void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Finish")) {
			LevelManager.Instance.WinLevel();
			return;
		}

		DisableColliders();
		enabled = false;
		LevelManager.PlaySound(crashSound, transform, 1);
		LevelManager.Instance.Died();
	}

	public void DisableColliders() {
		foreach (Collider collider in GetComponentsInChildren<Collider>())
			collider.enabled = false;
	}
}
