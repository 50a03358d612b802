// Stands in for the Everyplay gameplay recorder: keeps the recording state and prints each call.
using UnityEngine;

public static class Everyplay
{
    public delegate void ReadyForRecordingDelegate(bool enabled);

    // The recorder is ready from the start and stays so: a new listener hears it at once, and
    // nothing is raised later, so listeners need not be kept.
    public static event ReadyForRecordingDelegate ReadyForRecording
    {
        add
        {
            EngineHost.Print("[everyplay] ready for recording");
            value(true);
        }
        remove
        {
        }
    }

    static bool recording;
    static bool haveRecording;

    public static bool IsReadyForRecording()
    {
        EngineHost.Print("[everyplay] ready for recording: True");
        return true;
    }

    public static void SetMetadata(string key, string value)
    {
        EngineHost.Print("[everyplay] metadata " + key + " = " + value);
    }

    public static void StartRecording()
    {
        recording = true;
        EngineHost.Print("[everyplay] start recording");
    }

    public static void StopRecording()
    {
        if (recording)
        {
            recording = false;
            haveRecording = true;
            EngineHost.Print("[everyplay] stop recording");
        }
        else
        {
            EngineHost.Print("[everyplay] stop recording: not recording");
        }
    }

    public static bool IsRecording()
    {
        EngineHost.Print("[everyplay] is recording: " + recording);
        return recording;
    }

    public static void Show()
    {
        EngineHost.Print("[everyplay] show");
    }

    public static void PlayLastRecording()
    {
        EngineHost.Print(haveRecording ? "[everyplay] play last recording" : "[everyplay] play last recording: none");
    }
}
