using System;
using System.Collections;
using UnityEngine;

public class HTTPControllerScript {

    const string urlSetting = "Settings/leaderboard";

    public static IEnumerator SubmitScore(int score, string name, int mode, Action<string> done)
    {
        string url = Resources.Load<TextAsset>(urlSetting).text.Trim();

        WWWForm form = new WWWForm();
        form.AddField("score", score.ToString());
        form.AddField("name", name);
        form.AddField("mode", mode.ToString());

        WWW www = new WWW(url, form);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            done(www.text);
        }
        else
        {
            done(string.Empty);
        }
    }
}
