/*
 * Randomizes an obstacle at start. It can pick a random orientation, then places the obstacle in
 * the local XY plane at a random distance between minDistance and maxDistance. It also applies a
 * uniform random scale and can add an endless spin about a random axis.
 */
using UnityEngine;
using DG.Tweening;

public class ObstaclePositioning : MonoBehaviour {
	public float minDistance = 1.5f;
	public float maxDistance = 3.5f;

	public float minScale = 1.0f;
	public float maxScale = 1.0f;

	public bool randomizeRotation = true;

	public bool spin = true;
	public float minSpinSpeed = 1.0f;
	public float maxSpinSpeed = 2.0f;

	public void Start() {

		if (randomizeRotation) {
			transform.localRotation = Quaternion.Euler(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360));
		}

		Vector3 localPos = Vector3.up * Random.Range(-maxDistance, maxDistance) + Vector3.right * Random.Range(-maxDistance, maxDistance);
		// Only the direction of the first random vector is kept. For example, (3, -1) normalizes
		// to about (0.95, -0.32), which is then multiplied by the chosen distance.
		localPos = localPos.normalized * Random.Range(minDistance, maxDistance);
		transform.localPosition = localPos;
		transform.localScale = Vector3.one * Random.Range(minScale, maxScale);
		
		if (spin) {
			Vector3 axis = Random.onUnitSphere * Random.Range(minSpinSpeed, maxSpinSpeed);
			// Each 10-second loop adds the axis vector as a local rotation, and Incremental makes
			// the next loop continue from where the last one ended.
			transform.DORotate(axis, 10, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
		}
	}
}
