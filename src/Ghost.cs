/*
 * Replays a recorded path. AddStep appends timed poses. Once startDelay seconds of game time have
 * passed, Update places the object between the two frames around the elapsed time, and turns the
 * particle stream on or off to match the earlier frame. The static Instance lets LevelManager
 * shrink it on a win.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ghost : MonoBehaviour {
	public static Ghost Instance;
	public ParticleSystem streamEffect;

	public struct Frame
	{
		public Vector3 position;
		public Quaternion rotation;
		public float time;
		public bool doStreamEffect;
	}

	private List<Frame> frames = new List<Frame>();

	public int startDelay = 7;

	public void Awake() { 
		Instance = this;
		// Parks the object far off until Update first positions it.
		transform.position = new Vector3(1000, 100, 0);
	}

	public IEnumerator Start() { 
		yield return new WaitForSeconds(1);
		foreach (AudioSource source in GetComponents<AudioSource>())
		{
			if (!source.playOnAwake && source.loop)
				source.Play();
		}
	}

	public void AddStep(Vector3 position, Quaternion rotation, float time, bool doStreamEffect) {
		Frame f = new Frame{ position = position, rotation = rotation, time = time, doStreamEffect = doStreamEffect};
		frames.Add(f);
	}

	public void Update() {
		if (Time.time < startDelay)
			return;

		if (frames.Count < 2)
			return;

		float time = Time.time - startDelay;

		Frame before = frames[0];
		Frame after = frames[frames.Count - 1];
		// Starting from the first and last frames, the scan narrows before to the latest frame
		// earlier than time, and after to the earliest frame later than time. For example, frames
		// at 0, 1 and 2 with time 1.5 give before 1, after 2 and weight 0.5.
		foreach (Frame frame in frames) {
			if (frame.time > before.time && frame.time < time ) {
				before = frame;
			} else if (frame.time < after.time && frame.time > time ) {
				after = frame;
			}
		}

		// Lerp and Slerp clamp the weight to 0..1, so past the last frame the object holds the
		// last pose.
		float weight = (time - before.time) / (after.time - before.time);
		transform.position = Vector3.Lerp(before.position, after.position, weight);
		transform.rotation = Quaternion.Slerp(before.rotation, after.rotation, weight);


		bool doStreamEffect = before.doStreamEffect;
		if (doStreamEffect && !streamEffect.isPlaying)
			streamEffect.Play();
		
		if (!doStreamEffect && streamEffect.isPlaying)
			streamEffect.Stop();
	}
}
