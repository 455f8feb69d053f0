/*
 * Holds one sound effect's settings: its ID, clips, loop flag, volume and optional rising pitch.
 * GetClip picks a clip by index or at random, and GetPitch returns a pitch that climbs by 0.05 on
 * each call made within 0.45 s of the previous one, capped at 2.5.
 */
using UnityEngine;

public class SoundEffectData : MonoBehaviour
{
    [SerializeField]
    private SoundEffectID id;
    [SerializeField]
    private bool isPitch;
    [SerializeField]
    private bool isLoop;
    [SerializeField]
    private AudioClip[] clips;
    private float currentPitch;
    private float lastPitchTime = 0;
    [SerializeField]
    private float volume = 1f;

    private int lastClipIndexAsked = -1;

    public SoundEffectID ID
    {
        get { return id; }
    }

    public bool IsLoop
    {
        get { return isLoop; }
    }

    public float Volume
    {
        get { return volume; }
    }

    public AudioClip GetClip(int clipIndex)
    {
        // Asking for a different index than last time restarts the pitch ramp at 1.
        if (lastClipIndexAsked != clipIndex)
        {
            currentPitch = 1.0f;
        }
        lastClipIndexAsked = clipIndex = Mathf.Clamp(clipIndex, 0, clips.Length - 1);

        // With no clips this returns null before the array is indexed.
        if (clips.Length == 0)
        {
            return null;
        }

        return clips[clipIndex];
    }

    public AudioClip GetClip()
    {
        if (clips.Length == 0)
        {
            return null;
        }
        return clips[Random.Range(0, clips.Length)];
    }

    public float GetPitch()
    {
        if (!isPitch) return 1.0f;

        if (Time.realtimeSinceStartup - lastPitchTime > 0.45f) // 0.45 is time for sound effect to return to normal.
        {
            currentPitch = 1.0f;
        }

        // Calls 0.1 s apart return 1.0, 1.05, 1.1; after a gap over 0.45 s the next returns 1.0.
        // realtimeSinceStartup ignores Time.timeScale.
        float currentPitchCopy = currentPitch;
        
        currentPitch += 0.05f; // Increment for the next audio clip.
        if (currentPitch > 2.5f)  // Cap it to 2.5.
        {
            currentPitch = 2.5f;
        }

        lastPitchTime = Time.realtimeSinceStartup;

        return currentPitchCopy;
    }
}
