/*
 * Asset that snapshots a level layout: Build finds every object tagged LevelShape and stores its
 * name without the (Clone) suffix as prefabPath, plus world position, euler rotation and local
 * scale.
 */
using UnityEngine;

public class GameLevel : ScriptableObject {
	public StaticShape[] levelShapes;

	private StaticShape ToShape(GameObject go) {
		StaticShape shape = new StaticShape();
		shape.prefabPath = go.name.Replace("(Clone)", "");
		shape.position = go.transform.position;
		shape.rotation = go.transform.rotation.eulerAngles;
		shape.scale = go.transform.localScale;
		return shape;
	}

	public void Build() {
		GameObject[] shapeObjects = GameObject.FindGameObjectsWithTag("LevelShape");
		levelShapes = new StaticShape[shapeObjects.Length];
		for (int i = 0; i < shapeObjects.Length; i++) {
			levelShapes[i] = ToShape(shapeObjects[i]);
		}
	}
}
