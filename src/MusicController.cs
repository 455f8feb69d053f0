/*
 * Cross-fades between two serialized music sources through one static instance. PlayMusic and
 * StopMusic choose the target source and restart the CoChangeMusic coroutine, which fades the
 * current source to zero over fadeOutTime, stops it, then starts the target at volume zero and
 * tweens it to one over fadeInTime. currentAudioSource, newAudioSource and isChangingMusic are
 * shared between the public calls and the coroutine.
 */
using UnityEngine;
using System.Collections;

public class MusicController : MonoBehaviour
{
    private static MusicController instance;

    public enum MusicID: byte
    {
        InGame = 0,
        Menu
    }

    [SerializeField]
    private AudioSource audioMenu;
    [SerializeField]
    private AudioSource audioGame;
    private AudioSource currentAudioSource;
    private AudioSource newAudioSource;
    private bool isChangingMusic = false;

    private float fadeOutTime = 0.5f;
    private float fadeInTime = 0.5f;

    public static MusicController Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        // Clears the static reference only if it still points here, so an instance that replaced
        // it in Awake is kept.
        if (this.Equals(instance))
        {
            instance = null;
        }
    }
    public void PlayMusic(MusicID id)
    {
        if (id == MusicID.Menu)
        {
            newAudioSource = audioMenu;
        }
        else
        {
            newAudioSource = audioGame;
        }
        
        // A repeat request for the current source returns early instead of restarting the fade.
        if (newAudioSource == currentAudioSource)
        {
            return;
        }

        // An interrupted change restarts from the top; if it was still fading out,
        // currentAudioSource is unchanged and gets faded out again.
        if(isChangingMusic)
        {
            StopCoroutine("CoChangeMusic");
        }
        StartCoroutine("CoChangeMusic");
    }

    public void StopMusic()
    {
        // A null target makes CoChangeMusic only fade out and stop the current source.
        newAudioSource = null;
        if (isChangingMusic)
        {
            StopCoroutine("CoChangeMusic");
        }
        StartCoroutine("CoChangeMusic");
    }

    private IEnumerator CoChangeMusic()
    {
        isChangingMusic = true;

        if (currentAudioSource != null)
        {
            Go.to(currentAudioSource, fadeOutTime, new GoTweenConfig().floatProp("volume", 0));
            yield return new WaitForSeconds(fadeOutTime);
            currentAudioSource.Stop();
            currentAudioSource = null;
            
        }

        if (newAudioSource != null)
        {
            newAudioSource.volume = 0;
            newAudioSource.Play();

            Go.to(newAudioSource, fadeInTime, new GoTweenConfig().floatProp("volume", 1));
            // Set when the fade-in starts, not when it ends, so PlayMusic for the same ID during
            // fade-in returns early.
            currentAudioSource = newAudioSource;
        }
        

        isChangingMusic = false;
    }
}
