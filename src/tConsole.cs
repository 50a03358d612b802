/*
 * Appends log lines to a Text on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class tConsole : Singleton<tConsole>
{
    Text outputBuffer;
    /// <summary>
    /// Does nothing when no instance exists. Before Start finds the Text, it only writes a fallback
    /// message to the Unity log.
    /// </summary>
    public static void Log(string text)
    {
        if(instance != null)
        instance._Log(text);
    }

    void _Log(string text)
    {
        if (outputBuffer != null)
            outputBuffer.text += text + "\r\n";
        else
            Debug.Log("Dont find TestConsole Text");
    }
    // Use this for initialization
    void Start () {
        outputBuffer = GetComponent<Text>();
	}
	
}
