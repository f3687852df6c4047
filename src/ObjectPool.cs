using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps copies of its prefabs for reuse, found by the prefab's name; copies keep that name exactly.
/// One per scene.
/// </summary>
public class ObjectPool : MonoBehaviour {

	public static ObjectPool Instance;

	public GameObject[] objectPrefabs;
	// Copies made at start, one count per prefab.
	public int[] amountToBuffer;

	List<GameObject>[] pooledObjects;

	void Awake() {
		Instance = this;
		pooledObjects = new List<GameObject>[objectPrefabs.Length];
		for (int i = 0; i < objectPrefabs.Length; i++) {
			pooledObjects[i] = new List<GameObject>();
			for (int n = 0; n < amountToBuffer[i]; n++) {
				PoolObject(NewObject(i));
			}
		}
	}

	/// <summary>
	/// Hands out a pooled copy, active; when none is left, a new one unless onlyPooled, else null.
	/// </summary>
	public GameObject GetObjectForType(string objectType, bool onlyPooled, string group) {
		for (int i = 0; i < objectPrefabs.Length; i++) {
			if (objectPrefabs[i].name == objectType) {
				if (pooledObjects[i].Count > 0) {
					GameObject pooledObject = pooledObjects[i][0];
					pooledObjects[i].RemoveAt(0);
					pooledObject.SetActive(true);
					return pooledObject;
				}
				if (!onlyPooled) {
					return NewObject(i);
				}
				break;
			}
		}
		return null;
	}

	public void PoolObject(GameObject obj) {
		for (int i = 0; i < objectPrefabs.Length; i++) {
			if (objectPrefabs[i].name == obj.name) {
				obj.SetActive(false);
				if (!pooledObjects[i].Contains(obj)) {
					pooledObjects[i].Add(obj);
				}
				return;
			}
		}
	}

	GameObject NewObject(int i) {
		GameObject obj = (GameObject)Instantiate(objectPrefabs[i]);
		obj.name = objectPrefabs[i].name;
		return obj;
	}
}
