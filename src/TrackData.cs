/*
 * A track entry whose unlock state cannot change at runtime: Unlock only logs a warning.
 */
using UnityEngine;

public class TrackData : IUnlockableData
{
    public override void Unlock()
    {
        Debug.LogWarning("Tracks can't be unlocked on runtime!");
    }
}
