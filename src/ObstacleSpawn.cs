/*
 * Spawns one randomly chosen prefab as a child at the spawner's local origin. In the editor it
 * also draws a cyan unit wire cube in the spawner's space.
 */
using UnityEngine;

public class ObstacleSpawn : MonoBehaviour {

	public GameObject[] prefabs;

	public void Start() {

		// The integer Range excludes its upper bound, so every index from 0 to Length-1 can be
		// chosen.
		GameObject prefab = prefabs[Random.Range(0, prefabs.Length)];

		GameObject go = Instantiate(prefab, transform);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
	}

	public void OnDrawGizmos() {
		Gizmos.color = Color.cyan;

		var gmatrix = Gizmos.matrix;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
		Gizmos.matrix = gmatrix;
	}
}
