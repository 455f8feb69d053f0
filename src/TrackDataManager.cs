/*
 * Lists the tracks enabled in this build and answers whether a given track is available. Init,
 * called by DataManager, collects TrackData children and drops disabled ones. Save does nothing,
 * so track unlock state comes only from serialized values. Start asks TrackBuilderController to
 * refresh availability.
 */
using UnityEngine;

public class TrackDataManager : IDataManager
{
    /// <summary>
    /// Starts empty, so IsAvailable returns false rather than throwing if it runs before Init.
    /// </summary>
    private TrackData[] tracks = new TrackData[0];
    
    #region SINGLETON
    
    static TrackDataManager instance = null;
    
    void Awake()
    {
        // A second instance removes only this component, not its GameObject, and the first
        // instance stays registered.
        if (instance != null && !this.Equals(instance))
        {
            Destroy(this);
        }
        else
        {
            instance = this;
        }
    }

    void Start()
    {
        TrackBuilderController.Instance.UpdateTracksAvailability();
    }


    void OnDestroy()
    {
        if (this.Equals(instance))
        {
            instance = null;
        }
    }


    #endregion // SINGLETON

    

    /// <summary>
    /// Matches by ID; a track with no matching entry, or whose entry is disabled, is unavailable.
    /// </summary>
    public bool IsAvailable(TrackController track)
    {
        for (int i = 0; i < tracks.Length; i++)
        {
            if (tracks[i].ID.Equals(track.ID) && !tracks[i].IsContentDisabled)
            {
                return true;
            }
        }

        return false;
    }


    public override void Init()
    {
        tracks = GetComponentsInChildren<TrackData>(true);
        RemoveContentLockedContent<TrackData>(ref tracks);
    }


    public override void Save()
    {
        
    }

    /// <summary>
    /// Accessor for Singleton Instance
    /// </summary>
    public static TrackDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Falls back to a scene search when accessed before Awake has registered an
                // instance.
                instance = FindObjectOfType<TrackDataManager>();
            }

            return instance;
        }
    }
}
