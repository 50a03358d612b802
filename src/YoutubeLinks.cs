/*
 * Singleton holding a list of link strings set in the editor.
 */
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.UI;

public class YoutubeLinks : Singleton<YoutubeLinks> {
	public string[] youtubeLinks;
}
