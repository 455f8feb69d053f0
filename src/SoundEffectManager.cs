/*
 * Owns a fixed pool of SoundEffectController players and the SoundEffectData found among its
 * children, reached through a static instance. Awake gathers the data components and creates
 * numAudioSources child objects, each with a controller. PlaySoundEffect takes a player from a
 * round-robin cursor, preferring an idle one, looks up the data by ID and starts playback; the
 * stop calls and muting walk the whole pool.
 */
using UnityEngine;

public class SoundEffectManager : MonoBehaviour
{
    private static SoundEffectManager instance;

    [SerializeField]
    private int numAudioSources;

    private SoundEffectData[] soundEffectDataArray;
    private SoundEffectController[] soundEffects;
    private int currentSoundEffectControllerIndex;

    public static SoundEffectManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
        
        // true includes inactive children, so data objects may sit disabled.
        soundEffectDataArray = GetComponentsInChildren<SoundEffectData>(true);
        // Pool size is fixed here; later calls never grow it.
        soundEffects = new SoundEffectController[numAudioSources];

        for (int i = 0; i < numAudioSources; i++)
        {
            soundEffects[i] = InstantiateSoundEffectController(i);
        }
    }

    void OnDestroy()
    {
        if (this.Equals(instance))
        {
            instance = null;
        }
    }

    public void PlaySoundEffect(SoundEffectID soundEffectID)
    {
        // -1 makes the controller pick a random clip.
        PlaySoundEffect(soundEffectID, -1);
    }

    public void PlaySoundEffect(SoundEffectID soundEffectID, int clipIndex)
    {
        // A player is taken even when the ID has no data, which still advances the cursor.
        SoundEffectController soundEffectController = GetNextSoundEffectController();
        SoundEffectData soundEffectData = GetSoundEffectData(soundEffectID);
        if (soundEffectData != null)
        {
            soundEffectController.Play(soundEffectData, clipIndex);
        }
        else
        {
            Debug.LogError("No sound effect for id: " + soundEffectID);
        }
    }

    public void StopSoundEffect(SoundEffectID soundEffectID)
    {
        for (int i = 0; i < soundEffects.Length; ++i)
        {
            // Matches the effect each player was last given, so every player holding that ID is
            // stopped.
            if (soundEffects[i].ID == soundEffectID)
            {
                soundEffects[i].Stop();
            }
        }
    }

    public void StopAllSoundEffects()
    {
        for (int i = 0; i < soundEffects.Length; ++i)
        {
            soundEffects[i].Stop();
        }
    }

    private SoundEffectController InstantiateSoundEffectController(int id)
    {
        GameObject soundEffectControllerGameObject = new GameObject("SoundFX Audio Source " + id);
        soundEffectControllerGameObject.transform.parent = transform;

        SoundEffectController soundEffectController = soundEffectControllerGameObject.AddComponent<SoundEffectController>();

        return soundEffectController;
    }

    /// <summary>
    /// Visits at most numAudioSources slots from the cursor, stopping at the first idle player, and
    /// leaves the cursor just past it. With 4 players, cursor 2 and only player 0 idle it visits 2,
    /// 3, 0, returns player 0 and leaves the cursor at 1. If all are busy it returns the slot
    /// before the starting cursor, whose sound the new Play replaces.
    /// </summary>
    private SoundEffectController GetNextSoundEffectController()
    {
        SoundEffectController soundEffectController = null;
        int numSoundEffectControllerRequests = numAudioSources;
        while (numSoundEffectControllerRequests > 0 && (soundEffectController == null || soundEffectController.IsPlaying))
        {
            soundEffectController = soundEffects[currentSoundEffectControllerIndex];

            currentSoundEffectControllerIndex++;
            if (currentSoundEffectControllerIndex >= soundEffects.Length)
            {
                currentSoundEffectControllerIndex = 0;
            }

            numSoundEffectControllerRequests--;
        }

        return soundEffectController;
    }

    /// <summary>
    /// Linear search returning the first data component in the array with this ID, or null.
    /// </summary>
    private SoundEffectData GetSoundEffectData(SoundEffectID soundEffectID)
    {
        for (int i = 0; i < soundEffectDataArray.Length; ++i)
        {
            if (soundEffectDataArray[i].ID == soundEffectID)
            {
                return soundEffectDataArray[i];
            }
        }

        return null;
    }

    private void OnGameInit()
    {
        StopAllSoundEffects();
    }

    private void OnSoundEffectsChanged(bool newValue)
    {
        for (int i = 0; i < soundEffects.Length; ++i)
        {
            // newValue true means sound on; Play never touches mute, so the flag holds for later
            // effects.
            soundEffects[i].Mute(!newValue);
        }
    }
}
