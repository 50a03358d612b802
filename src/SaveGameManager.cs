/*
 * Captures a level's state as serializable records and rebuilds it. UpdateShapesData keeps the
 * line records, then adds a record for each LevelShape-tagged object that carries a
 * RestorebleObject, plus the star count; NewLineObject adds each line as it is drawn. ToString
 * copies each live handle's position and z rotation into its record, then binary-serializes the
 * data and Base64-encodes it. FromString decodes through a binder that admits only the listed
 * types, relinks truck and cargo records to scene objects and replaces the data. RestoreObjects
 * destroys drawn lines and stars, then rebuilds lines, spawns stars from a prefab and moves the
 * other objects back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

[Serializable]
public class LinePoint {
	public float x;
	public float y;
	public LinePoint(float _x, float _y) {
		x = _x;
		y = _y;
	}
}

[Serializable]
public class SaveGameObject {

	public float x;
	public float y;
	public float rotation;
	public GOType type;
	public long id;
	public List<LinePoint> points;

	[NonSerialized]
	public GameObject handle;

	public void AddPoints(List<Vector3> vPoints) {
		points = new List<LinePoint>();
		foreach (Vector3 point in vPoints) {
			points.Add(new LinePoint(point.x, point.y));
		}
	}

	public List<Vector3> GetLinePoints() {
		List<Vector3> res = new List<Vector3>();
		foreach (LinePoint point in points) {
			res.Add(new Vector3(point.x, point.y, 0));
		}
		return res;
	}
}

[Serializable]
public class SavedLevelData {
	public List<SaveGameObject> playObjects;
	public int starsCount;
	public SavedLevelData() {
		playObjects = new List<SaveGameObject>();
	}
}

// Only lets the saved level types through deserialization
sealed class SavedLevelDataBinder : SerializationBinder {

	private static readonly Type[] allowedTypes = {
		typeof(SavedLevelData),
		typeof(SaveGameObject),
		typeof(LinePoint),
		typeof(GOType),
		typeof(List<SaveGameObject>),
		typeof(List<LinePoint>),
		typeof(SaveGameObject[]),
		typeof(LinePoint[])
	};

	/// <summary>
	/// Matches on the full type name alone and ignores assemblyName. Any other name throws, which
	/// fails the whole decode.
	/// </summary>
	public override Type BindToType(string assemblyName, string typeName) {
		foreach (Type t in allowedTypes) {
			if (t.FullName == typeName) {
				return t;
			}
		}
		throw new SerializationException("Unexpected type in saved level: " + typeName);
	}
}

public class SaveGameManager {
	
	public SavedLevelData savedData;

	public SaveGameManager() {
		savedData = new SavedLevelData();
	}

	/// <summary>
	/// Keeps only line records, so running UpdateShapesData again replaces the shape records
	/// instead of adding duplicates.
	/// </summary>
	private List<SaveGameObject> ClearPlayObjects(List<SaveGameObject> po) {
		List<SaveGameObject> curList = new List<SaveGameObject>();
		foreach (SaveGameObject o in po) {
			if (o.type == GOType.line) {
				curList.Add(o);
			}
		}
		return curList;
	}
	public void UpdateShapesData() {

		GameObject[] allLevelObjects = GameObject.FindGameObjectsWithTag("LevelShape");
		Debug.Log("Save count = " + allLevelObjects.Length);

		savedData.playObjects = ClearPlayObjects(savedData.playObjects);

		foreach (GameObject go in allLevelObjects) {
			RestorebleObject rebuild = go.GetComponent<RestorebleObject>();
			if (rebuild != null) {
				SaveGameObject data = new SaveGameObject();
				data.type = rebuild.type;
				data.id = rebuild.id;
				data.handle = go;
				savedData.playObjects.Add(data);
			}
		}
		// The star count is copied from GameController and written back to it by RestoreObjects.
		savedData.starsCount  = GameController.countStars;
	} 

	public void NewLineObject(List<Vector3> points, GameObject lHandle) {
		SaveGameObject data = new SaveGameObject();
		data.handle = lHandle;
		data.type = GOType.line;
		data.AddPoints(points);
		savedData.playObjects.Add(data);
	}

	/// <summary>
	/// Destroys the objects of the line records but keeps the records, which RestoreObjects
	/// rebuilds from their points.
	/// </summary>
	public void DestroyLineObjects() {
		foreach (SaveGameObject go in savedData.playObjects) {
			if (go.type == GOType.line) {
				UnityEngine.Object.Destroy(go.handle);
			}
		}
	}

	private void RestoreTransform(SaveGameObject sgo) {
		if (sgo.handle != null) {
			// The body is switched to Static while its pose is set, then back to Dynamic; objects
			// without a body are simply moved.
			Rigidbody2D body = sgo.handle.GetComponent<Rigidbody2D>();
			if (body != null) {
				body.bodyType = RigidbodyType2D.Static;
			}
			sgo.handle.transform.position = new Vector3(sgo.x, sgo.y, sgo.handle.transform.position.z);
			sgo.handle.transform.rotation = Quaternion.Euler(new Vector3(0, 0, sgo.rotation));
			if (body != null) {
				body.bodyType = RigidbodyType2D.Dynamic;
			}
		}
	}

	private void DestroyStarObjects() {
		GameObject[] allLevelObjects = GameObject.FindGameObjectsWithTag("LevelShape");
		foreach (GameObject go in allLevelObjects) {
			RestorebleObject rebuild = go.GetComponent<RestorebleObject>();
			if (rebuild != null && rebuild.type == GOType.star) {
				UnityEngine.Object.Destroy(go);
			}
		}
	}

	public void DestroyRebuildObjects() {
		DestroyLineObjects();
		DestroyStarObjects();
	}

	public void RestoreObjects() {
		Debug.Log("Restore objects count = " + savedData.playObjects.Count);
		DestroyRebuildObjects();

		foreach (SaveGameObject sgo in savedData.playObjects) {
			if (sgo.type == GOType.line) {
				// Each line gets a new handle from BuildLine, which receives the record with its
				// points.
				sgo.handle = DrawLineManager.instance.BuildLine(sgo);
			} else if (sgo.type == GOType.star) {
				// Stars are recreated from the prefab because DestroyStarObjects removed them; if
				// the prefab fails to load, that star is not rebuilt.
				UnityEngine.Object obj = Resources.Load("Prefabs/Star");
				if (obj != null) {
					sgo.handle = (GameObject)UnityEngine.Object.Instantiate(obj);
					RestoreTransform(sgo);
				}
			} else {
				// Other kinds keep their scene object and are only moved back to the saved pose.
				RestoreTransform(sgo);
			}
		}
		GameController.countStars = savedData.starsCount;
	}

	private void UpdateObjectsData() {
		foreach (SaveGameObject sgo in savedData.playObjects) {
			// Records without a handle keep their last stored pose.
			if (sgo.handle != null) {
				Transform trf = sgo.handle.transform;
				sgo.x = trf.position.x;
				sgo.y = trf.position.y;
				sgo.rotation = trf.rotation.eulerAngles.z;
			}
		}
	}

	public override string ToString() {
		UpdateObjectsData();

		// The handle field is NonSerialized, so only ids, types, poses, points and the star count
		// are encoded.
		byte[] bData = ObjectToByteArray(savedData);
		return Convert.ToBase64String(bData);
	}

	private GameObject FindObjectById(long id) {
		foreach (SaveGameObject sgo in savedData.playObjects) {
			if (sgo.type == GOType.figure ||
				sgo.type == GOType.truck ||
				sgo.type == GOType.cargo) {
				if (sgo.id == id) {
					return sgo.handle;
				}
			}
		}
		return null;
	}

	private GameObject FindObjectByType(GOType type) {
		GameObject[] allLevelObjects = GameObject.FindGameObjectsWithTag("LevelShape");
		foreach (GameObject go in allLevelObjects) {
			RestorebleObject rebuild = go.GetComponent<RestorebleObject>();
			if (rebuild != null && rebuild.type == type) {
				return go;
			}
		}
		return null;
	}

	public void FromString(string sData) {
		byte[] bData = Convert.FromBase64String(sData);
		SavedLevelData data = (SavedLevelData)ByteArrayToObject(bData);
		Debug.Log("FromString  = " + data.playObjects.Count);
		foreach (SaveGameObject sgo in data.playObjects) {
			if (sgo.type == GOType.truck ||
				sgo.type == GOType.cargo) {
				// Trucks and cargo are linked to the first tagged object of their kind. Figure
				// records come back without a handle, so RestoreTransform leaves them where they
				// are.
				sgo.handle = FindObjectByType(sgo.type);
			}
		}
		// Replaced only after a successful decode, so a failed parse leaves the previous data in
		// place. The replaced entries hold the only handles of the lines drawn, so those go first.
		DestroyLineObjects();
		savedData = data;
	}

	// Convert an object to a byte array
	private byte[] ObjectToByteArray(object obj) {
		// A null object yields null, not an empty array.
		if (obj == null)
			return null;
		BinaryFormatter bf = new BinaryFormatter();
		MemoryStream ms = new MemoryStream();
		bf.Serialize(ms, obj);
		
		return ms.ToArray();
	}

	// Convert byte array to an object
	private object ByteArrayToObject(byte[] arrBytes) {
		MemoryStream memStream = new MemoryStream();
		BinaryFormatter binForm = new BinaryFormatter();
		binForm.Binder = new SavedLevelDataBinder();
		memStream.Write(arrBytes, 0, arrBytes.Length);
		memStream.Seek(0, SeekOrigin.Begin);
		return binForm.Deserialize(memStream);
	}
}
