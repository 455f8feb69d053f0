/*
 * Wraps one AudioSource as a pooled player: Play loads a clip, pitch, loop flag and volume from a
 * SoundEffectData and starts it, while IsPlaying and ID let a pool find a free player or the
 * players of a given effect.
 */
using UnityEngine;

[RequireComponent(typeof (AudioSource))]
public class SoundEffectController : MonoBehaviour
{
    private SoundEffectData soundEffectData;
    private AudioSource audioSource;    
        
    public bool IsPlaying
    {
        get { return audioSource.isPlaying; }
    }

    public bool IsLooping
    {
        get 
        {
            return audioSource.isPlaying && audioSource.loop; 
        }
    }

    public SoundEffectID ID
    {
        // None until the first Play; after playback ends it still reports the last effect given.
        get { return soundEffectData != null ? soundEffectData.ID : SoundEffectID.None;}
    }

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        // Keeps the source silent until Play is called.
        audioSource.playOnAwake = false;
    }

    public void Play(SoundEffectData soundEffectData, int clipIndex)
    {
        this.soundEffectData = soundEffectData;
        
        // -1 asks for a random clip; any other index is clamped by GetClip(int).
        if(clipIndex == -1)
        {
            audioSource.clip = soundEffectData.GetClip();
        }
        else
        {
            audioSource.clip = soundEffectData.GetClip(clipIndex);
        }
        

        // With no clip nothing plays, and pitch, loop and volume keep their previous values.
        if (audioSource.clip == null)
        {
            Debug.LogError("Cannot get audio clip for ID: " + soundEffectData.ID);
            return;
        }

        audioSource.pitch = soundEffectData.GetPitch();
        audioSource.loop = soundEffectData.IsLoop;
        audioSource.volume = soundEffectData.Volume;

        audioSource.Play();
    }

    public void Stop()
    {
        audioSource.Stop();
    }

    public void Mute(bool mute)
    {
        audioSource.mute = mute;
    }
}
