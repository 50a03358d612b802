using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Hint lines of one level, stored as Resources/HelpLines/&lt;level&gt;.json.
/// </summary>
[Serializable]
public class LinesContainer {

	public List<LineRecord> lines = new List<LineRecord>();

	public void Save(int level) {
		string folder = Path.Combine(Application.dataPath, "Resources", "HelpLines");
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, level.ToString() + ".json"), JsonUtility.ToJson(this));
	}

	public void Read(int level) {
		TextAsset asset = Resources.Load<TextAsset>("HelpLines/" + level.ToString());
		if (asset != null)
			JsonUtility.FromJsonOverwrite(asset.text, this);
	}
}
