using UnityEngine;

/// <summary>
/// Progress of one level. Setting access or stars writes PlayerPrefs under the tag, the world and
/// the number, e.g. "levelAccess_simple_7"; Load reads both back.
/// </summary>
public class LevelData {

	public static string levelAccessTag = "levelAccess_";
	public static string levelStarsTag = "levelStars_";

	public int number;
	private LevelsWorlds world;

	private LevelAccessType _access;
	public LevelAccessType access {
		get {
			return _access;
		}
		set {
			_access = value;
			PlayerPrefs.SetInt (Key (levelAccessTag), (int)_access);
		}
	}
	private int _stars;
	public int stars {
		get {
			return _stars;
		}
		set {
			_stars = value;
			PlayerPrefs.SetInt (Key (levelStarsTag), _stars);
		}
	}

	private string Key(string tag) {
		return tag + world.ToString () + "_" + number.ToString ();
	}

	/// <summary>
	/// number must be set first. With nothing stored, level 1 is open and the rest closed.
	/// </summary>
	public void Load(LevelsWorlds world) {
		this.world = world;
		int defaultAccess = (int)(number == 1 ? LevelAccessType.open : LevelAccessType.close);
		_access = (LevelAccessType)PlayerPrefs.GetInt (Key (levelAccessTag), defaultAccess);
		_stars = PlayerPrefs.GetInt (Key (levelStarsTag), 0);
	}
}
