/*
 * Destroys the listed components in Awake or in Start, as set in the inspector, and queues its own
 * removal in each of those methods.
 */
using UnityEngine;

public class DestroyOn : MonoBehaviour {
	
	public enum On
	{
		Awake,
		Start
	}

	public On on;
	public Component[] targets;

	// Use this for initialization
	public void Awake () {
		if (on == On.Awake)
		{
			foreach (Component target in targets)
				Destroy(target);
		}

		Destroy(this);
	}

	public void Start()
	{
		if (on == On.Start)
		{
			foreach (Component target in targets)
				Destroy(target);
		}

		Destroy(this);
	}
}
