using UnityEngine;

public class GameLevel : ScriptableObject {
	public StaticShape[] levelShapes;

	private StaticShape ToShape(GameObject go) {
		return new StaticShape();
	}

	/// <summary>
	/// Snapshots every object tagged LevelShape into levelShapes, so the array length always
	/// matches the count found.
	/// </summary>
	public void Build() {
		GameObject[] array = GameObject.FindGameObjectsWithTag("LevelShape");
		levelShapes = new StaticShape[array.Length];
		for (int i = 0; i < array.Length; i++) {
			levelShapes[i] = ToShape(array[i]);
		}
	}
}
