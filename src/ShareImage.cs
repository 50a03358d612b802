using UnityEngine;

public class ShareImage : MonoBehaviour {

    /// <summary>
    /// Fixed file name under persistentDataPath. Share sends the file Screenshoot.SaveScreenhot
    /// writes there.
    /// </summary>
    public static string imagePath = Application.persistentDataPath + "/share.jpg";

    // share
    public static void Share()
    {
        // 1 Intent object
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        // Android only: builds an ACTION_SEND intent and starts it from the Unity player's current
        // activity.
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        // 2 set ACTION_SEND
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        // 3 set EXTRA_STREAM
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        // The JPEG MIME type limits the chooser to apps that accept images.
        intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");

        // 4. the current activity
        AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");

        // 5. finally start application
        currentActivity.Call("startActivity", intentObject);
    }
}
