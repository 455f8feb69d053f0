/*
 * Drives one trophy piece that the player drags into place. Init records the current placement as
 * the target, and SetStartPoint then moves the piece to where it waits at reduced scale. Each
 * UpdatePosition call pulls the piece toward the input point on the target's depth plane. Within 2
 * units, Attach snaps it home, moves it to the background layer, spawns a pooled effect, plays a
 * sound and raises OnTrophyPartAttached. FlyBack returns an unattached piece to its start.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(BoxCollider))]
public class TrophyPartController : MonoBehaviour
{
	/// <summary>
	/// Compared squared with the squared distance, so attaching starts within 2 world units of the
	/// target.
	/// </summary>
	const float attachmentDistance = 2f;

    public delegate void EventHandler(TrophyPartController trophyPartController);
    public event EventHandler OnTrophyPartAttached;

    [SerializeField] private float scaleFactor = 0.6f;
    [SerializeField] private Vector3 offset = Vector3.zero;
    
    private MeshFilter[] meshFilters;

    private bool isAttached = false;

    private Vector3 startPoint;
    private Vector3 endPoint;
    private Vector3 localEndPoint;

    public bool IsAttached
    {
        get { return isAttached; }
    }

    public void Init()
    {
        meshFilters = GetComponentsInChildren<MeshFilter>(true);
        // Must run before SetStartPoint, which moves the piece away from this target.
        endPoint = transform.position;
        localEndPoint = transform.localPosition;
    }

    public void SetMaterial(Material colorableMaterial)
    {
        foreach(MeshFilter mf in meshFilters)
        {
            mf.renderer.sharedMaterial = colorableMaterial;
        }
    }

    public void SetStartPoint(Vector3 worldPosition)
    {
        transform.position = worldPosition;
        transform.position += offset;
        startPoint = transform.position;

        transform.localScale = Vector3.one * scaleFactor;
    }

    public void UpdatePosition(Camera trophyCamera, Vector3 inputPosition)
    {
        if(isAttached)
        {
            return;
        }

        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime * 10f);

        // ScreenToWorldPoint reads z as distance from the camera, so this puts the point on the
        // target's depth plane.
        inputPosition.z = endPoint.z - trophyCamera.transform.position.z;

        Vector3 p = trophyCamera.ScreenToWorldPoint(inputPosition);
        p.z = endPoint.z;

        // With deltaTime*20 at 60 fps, about a third of the remaining gap closes each frame; the
        // scale lerp above closes about a sixth.
        transform.position = Vector3.Lerp(transform.position, p, Time.deltaTime * 20f);

        if(Vector3.SqrMagnitude(endPoint - transform.position) < attachmentDistance * attachmentDistance)
        {
            Attach();
        }
    }
	
	public void FlyBack()
    {
        if(isAttached)
        {
            return;
        }

        transform.localScale = Vector3.one * scaleFactor;

        Go.to(transform, 0.3f, new GoTweenConfig().position(startPoint, false).setEaseType(GoEaseType.QuadOut));
    }

    public void Attach()
    {
        isAttached = true;
        
        Transform[] transforms = GetComponentsInChildren<Transform>();
        
        foreach(Transform c in transforms)
        {
            c.gameObject.layer = LayerMask.NameToLayer("Trophy Part Background");
        }

        // Snaps to the exact local target, because dragging only had to come within 2 units.
        transform.localPosition = localEndPoint;
        transform.localScale = Vector3.one;

        TrophyPartEffectController effect = PoolManager.Instance.GetPoolable<TrophyPartEffectController>();
        effect.transform.position = endPoint;
        effect.Init();

        // With its collider off the piece no longer takes raycast hits.
        collider.enabled = false;
        
		SoundEffectManager.Instance.PlaySoundEffect(SoundEffectID.Assemble);
        OnTrophyPartAttached(this);
    }
}
