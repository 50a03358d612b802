/*
 * Persistent audio hub: the first instance is kept across scene loads and serves the static clip
 * properties, and music plays as a chain of random tracks.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public static SoundManager instance;
    
    public AudioSource[] music;
    public AudioSource sound;
    public AudioClip _buttonClick;
    public AudioClip _newStar;
    public AudioClip _win;
    public AudioSource truckMove;

    public static AudioClip buttonClick
    {
        get { return instance._buttonClick; }
    }

    public static AudioClip win
    {
        get { return instance._win; }
    }

    public static AudioClip newStar
    {
        get { return instance._newStar; }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            // Later copies destroy only this component, not their game object.
            DestroyImmediate(this);
        }
    }

    int currentTrack;

    void PlayNewMusic()
    {
        if (PlayerData.isMusik)
        {
            PlayMusik(true);
        }
    }

    public void PlayTruckMove(bool isPlay)
    {
        
        // With sound off the call changes nothing, including a stop request.
        if(PlayerData.isSound)
        { 
            if (isPlay)
            {
                truckMove.Play();
            }
            else
            {
                truckMove.Stop();
            }
        }

    }

    public void PlayMusik(bool isPlay)
    {
        if (isPlay)
        {
            // Int Random.Range excludes its upper bound, so any track, including the one just
            // played, can be picked.
            currentTrack = Random.Range(0, music.Length);
            music[currentTrack].Play();
            Invoke("PlayNewMusic", music[currentTrack].clip.length);
        }
        else
        {
            // CancelInvoke removes every pending Invoke on this component, which ends the track
            // chain.
            CancelInvoke();
            music[currentTrack].Stop();
        }
    }

    public static void PlaySound(AudioClip clip)
    {
        if(PlayerData.isSound)
             instance.sound.PlayOneShot(clip);
    }

}
