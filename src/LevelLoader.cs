using UnityEngine;

public class LevelLoader {

	/// <summary>
	/// Resources path of a level file, e.g. "Levels/simple/1" (src/Resources/Levels/simple/1.json).
	/// </summary>
	public static string GetLevelPath(int level, LevelsWorlds world) {
		return "Levels/" + world.ToString () + "/" + level.ToString ();
	}

	/// <summary>
	/// A scene that already holds level shapes keeps them: the quest scene's GameController and
	/// GameSceneManager both ask for its level.
	/// </summary>
	public static void LoadLevel(int level, LevelsWorlds world) {
		if (GameObject.FindGameObjectsWithTag ("LevelShape").Length > 0) {
			return;
		}
		string path = GetLevelPath (level, world);
		GameLevel gameLevel = Resources.Load<GameLevel> (path);
		if (gameLevel == null) {
			Debug.Log ("Level not found: " + path);
			return;
		}
		foreach (StaticShape shape in gameLevel.levelShapes) {
			shape.Clone ();
		}
	}
}
