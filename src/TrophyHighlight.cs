/*
 * Swaps every renderer under a trophy to a pulsing highlight copy of its material and back again,
 * a limited number of times kept in PlayerPrefs. The copies live in a static cache shared by all
 * instances and keyed by the original material, so Stop can map each copy back by reverse lookup.
 * A single master instance animates every cached copy each frame. Stop does nothing unless Play
 * ran first, and each Stop spends one highlight.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class TrophyHighlight : MonoBehaviour
{
    [Header("Materials")]
    [SerializeField] private Material opaqueMaterial;
    [SerializeField] private Material transparentMaterial;

    /// <summary>
    /// Built on first use and never cleared, so a material highlighted by any trophy reuses the
    /// same copy later.
    /// </summary>
    private static Dictionary<Material, Material> cachedMaterials = new Dictionary<Material, Material>();
	
	private bool isPlaying = false;
    private bool isPlayable = false;

	/// <summary>
	/// Taken by whichever instance updates first while it is null, and released in that instance's
	/// OnDestroy.
	/// </summary>
	private static TrophyHighlight master = null;
	
	[Header("Data")]
    [SerializeField] private float highlightMaterialSpeed = 1.5f;
    [SerializeField] private int highlightCount = 2;
    [SerializeField] private string highlightKey = string.Empty;

    public bool IsMaster
    {
        get { return Equals(master); }
    }

    void Awake()
    {
        // The serialized count is only the default; a value already stored under this key takes
        // its place.
        highlightCount = PlayerPrefs.GetInt("highlight_" + highlightKey, highlightCount);
        // Zero means the highlights are used up; a negative start never reaches zero, so it stays
        // playable and is never saved.
        isPlayable = (highlightCount != 0);
    }

    void OnDestroy()
    {
        if(IsMaster)
        {
            master = null;
        }
    }

	void Update ()
	{
		if (master == null)
        {
            master = this;
        }

        if(!IsMaster)
        {
            return;
        }
		
		float t = Time.time * highlightMaterialSpeed;

		 foreach(Material m in cachedMaterials.Values)
		 {
			 // At speed 1.5, _Value climbs from 0 to 0.6 in 0.4 s and falls back in another 0.4 s.
			 m.SetFloat("_Value", Mathf.PingPong(t, 0.6f));
		 }
	}

    public void Play()
    {
        // isPlaying blocks a second swap, which would look up a copy as if it were an original.
        if(isPlaying || !isPlayable)
        {
            return;
        }

        isPlaying = true;

        Renderer[] renderers = GetAllRenderers();

        for(int i=0; i<renderers.Length; i++)
        {
            renderers[i].sharedMaterial = GetHighlight(renderers[i].sharedMaterial, opaqueMaterial, transparentMaterial);
        }
    }

    public void Stop()
    {
        if(!isPlaying)
        {
            return;
        }

        isPlaying = false;

        Renderer[] renderers = GetAllRenderers();
        
        for(int i=0; i<renderers.Length; i++)
        {
            renderers[i].sharedMaterial = GetOriginal(renderers[i].sharedMaterial);
        }

        // With the default of 2, the first Stop stores 1 and the second stores 0, after which Play
        // does nothing, also in later sessions.
        highlightCount--;
        isPlayable = (highlightCount != 0);

        if(highlightCount < 0)
        {
            return;
        }

        PlayerPrefs.SetInt("highlight_" + highlightKey, highlightCount);
        PlayerPrefs.Save();
    }

    private Renderer[] GetAllRenderers()
    {
        ArrayList renderers = new ArrayList(GetComponentsInChildren<Renderer>());

        if (renderer != null)
            renderers.Add(renderer);

        return (Renderer[])renderers.ToArray(typeof(Renderer));
    }
    
    private static Material GetHighlight(Material material, Material opaque, Material transparent)
    {
        Material highlight = null;
        
        if (!cachedMaterials.TryGetValue(material, out highlight))
        {
            // Render queues above 2500 are Unity's transparent range, so those materials get the
            // transparent template; the copy keeps the original's main texture.
            highlight = new Material(material.renderQueue > 2500 ? transparent : opaque);
            highlight.mainTexture = material.mainTexture;
            
            cachedMaterials.Add(material, highlight);
        }
        
        return highlight;
    }
    
    private static Material GetOriginal(Material material)
    {
        // Returns null when the material is not one of the cached copies.
        foreach (KeyValuePair<Material, Material> r in cachedMaterials)
        {
            if (r.Value.Equals(material))
            {
                return r.Key;
            }
        }
        
        return null;
    }
}
