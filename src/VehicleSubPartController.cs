/*
 * A draggable sub-part that slides along a straight rail into its place on the vehicle. Init hides
 * it, and Activate offsets it by assemblyOffset and tweens it in. When that tween completes, the
 * collider is enabled and the rail is fixed from the reached position to that position minus
 * assemblyOffset. ShowArrows spawns helper arrows toward the rail end, and both UpdatePosition
 * overloads move the part along the rail and redraw the arrows. Reaching the end attaches it with
 * a sound, an effect and a nudge of the whole vehicle.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class VehicleSubPartController : MonoBehaviour
{
	[Header("Assembly")]
	[SerializeField]
	private int _assemblyLayerId;
	public int AssemblyLayerId { get { return _assemblyLayerId; } }

	[System.Serializable]
	public class ArrowData
	{
		[SerializeField]
		private Vector3 startPointOffset = Vector3.zero;
		[SerializeField]
		private Vector3 endPointOffset = Vector3.zero;

		public Vector3 StartPointOffset { get { return startPointOffset; } }
		public Vector3 EndPointOffset { get { return endPointOffset; } }
	}

	[SerializeField]
	private Vector3 assemblyOffset;
	[SerializeField]
	private BuildHelperArrowController buildHelperArrowPrefab;

	[Header("Arrow options")]
	[SerializeField]
	private ArrowData[] arrowData = new ArrowData[0];
	private BuildHelperArrowController[] buildHelperArrows = new BuildHelperArrowController[0];

	[Header("Illegal")]
	[SerializeField]
	private string[] illigalParts;

	private Renderer[] renderers;
	private Vector3 startPoint;
	private Vector3 endPoint;

	private Vector3 localBuildArrowEndPoint;

	private bool isAttached = false;
	public bool IsAttached { get { return isAttached; } }

	public void Init()
	{
		ToggleRenderers(false);
		collider.enabled = false;
	}

	/// <summary>
	/// Example with assemblyOffset (0,2,0) and a home position of (0,0,0): the part sits at (0,2,0)
	/// and tweens from (0,6,0) down to it, and the rail then runs from (0,2,0) to (0,0,0).
	/// </summary>
	public void Activate()
	{
		transform.localPosition += assemblyOffset;
		ToggleRenderers(true);
		Go.from(transform, 0.6f, new GoTweenConfig().localPosition(transform.localPosition + assemblyOffset * 2).setEaseType(GoEaseType.BackOut).onComplete(OnAnimationDone));
	}

	public void ShowArrows()
	{
		localBuildArrowEndPoint = transform.worldToLocalMatrix * collider.bounds.center;
		localBuildArrowEndPoint -= assemblyOffset;

		buildHelperArrows = new BuildHelperArrowController[arrowData.Length];
		for (int i = 0; i < arrowData.Length; i++)
		{
			ArrowData data = arrowData[i];

			buildHelperArrows[i] = (BuildHelperArrowController)Instantiate(buildHelperArrowPrefab);
			// The arrow end is the rail end moved into world space with the parent's position and
			// rotation, plus the per-arrow offset.
			buildHelperArrows[i].Init(transform.position + data.StartPointOffset, transform.parent.position + transform.parent.rotation * endPoint + data.EndPointOffset);
		}
	}

	private void OnAnimationDone(AbstractGoTween abstractGoTween)
	{
		collider.enabled = true;
		startPoint = transform.localPosition;
		endPoint = startPoint - assemblyOffset;
	}

	/// <summary>
	/// Moves distance along the rail, toward the end when isForward and toward the start otherwise,
	/// then places the part back on the start–end line.
	/// </summary>
	public void UpdatePosition(float distance, bool isForward)
	{
		if (isAttached)
			return;

		Vector3 direction = (endPoint - startPoint).normalized;
		Vector3 pos = transform.localPosition;
		if (isForward)
		{
			pos += direction * distance;
		}
		else
		{
			pos -= direction * distance;
		}
		transform.localPosition = FFTools.ClosestPointOnLine(startPoint, endPoint, pos);

		for (int i = 0; i < buildHelperArrows.Length; i++)
		{
			ArrowData data = arrowData[i];
			Vector3 sPoint = transform.position + data.StartPointOffset;
			Vector3 ePoint = transform.parent.position + transform.parent.rotation * endPoint + data.EndPointOffset;
			buildHelperArrows[i].UpdateArrow(sPoint, ePoint);
		}

		// A squared distance under 0.2 means the part is within about 0.45 units of the end.
		if (Vector3.SqrMagnitude(endPoint - transform.localPosition) < 0.2f)
		{
			Attach();
		}
	}

	public void UpdatePosition(Vector3 worldPosition)
	{
		if (isAttached)
			return;

		// Converts the world point into the parent's space, because the rail points are stored as
		// local positions.
		Vector3 local = transform.parent.InverseTransformPoint(worldPosition);
		transform.localPosition = FFTools.ClosestPointOnLine(startPoint, endPoint, local);

		for (int i = 0; i < buildHelperArrows.Length; i++)
		{
			ArrowData data = arrowData[i];
			Vector3 sPoint = transform.position + data.StartPointOffset;
			Vector3 ePoint = transform.parent.position + transform.parent.rotation * endPoint + data.EndPointOffset;
			buildHelperArrows[i].UpdateArrow(sPoint, ePoint);
		}

		if (Vector3.SqrMagnitude(endPoint - transform.localPosition) < 0.2f)
		{
			Attach();
		}
	}

	private void Attach()
	{
		isAttached = true;

		SoundEffectManager.Instance.PlaySoundEffect(SoundEffectID.Assemble);

		// Snaps exactly to the end and then removes the helper arrows.
		transform.localPosition = endPoint;
		for (int i = 0; i < buildHelperArrows.Length; i++)
		{
			Destroy(buildHelperArrows[i].gameObject);
		}
		buildHelperArrows = new BuildHelperArrowController[0];

		AssembleEffectController poolable = PoolManager.Instance.GetPoolable<AssembleEffectController>();
		poolable.transform.position = collider.bounds.center;
		poolable.Init();
		// Collider is disabled after its bounds are read for the effect position; a disabled
		// collider's bounds are empty at the origin.
		collider.enabled = false;

		Vector3 position = VehicleController.Instance.transform.position;
		// Pushes the vehicle half a unit along the world direction of -assemblyOffset, the way the
		// part was sliding, and then tweens it back for a bump.
		VehicleController.Instance.transform.position += (((Vector3)(transform.localToWorldMatrix * (-assemblyOffset))).normalized / 2.0f);
		Go.to(VehicleController.Instance.transform, 0.3f, new GoTweenConfig().position(position).setEaseType(GoEaseType.BackOut));
	}

	/// <summary>
	/// True when any part id in the vehicle equals any entry in illigalParts; VehiclePartController
	/// destroys such sub-parts before assembly.
	/// </summary>
	public bool IsIllegal()
	{
		string[] partIdsInVehicle = VehicleController.Instance.GetPartIDs();
		for (int j = 0; j < partIdsInVehicle.Length; j++)
		{
			for (int i = 0; i < illigalParts.Length; i++)
			{
				if (partIdsInVehicle[j] == illigalParts[i])
				{
					return true;
				}
			}
		}

		return false;
	}

	private void ToggleRenderers(bool toggleBool)
	{
		// Renderers, including those on inactive children, are cached on first use.
		if (renderers == null)
		{
			renderers = GetComponentsInChildren<Renderer>(true);
		}

		foreach (Renderer renderer in renderers)
		{
			renderer.enabled = toggleBool;
		}
	}

	/// <summary>
	/// Editor gizmo showing a grey rail with a blue cube at the start and a red cube at the end,
	/// until the part is attached.
	/// </summary>
	void OnDrawGizmos()
	{
		if (isAttached)
			return;

		Vector3 s = transform.parent.position + transform.parent.rotation * startPoint;
		Vector3 e = transform.parent.position + transform.parent.rotation * endPoint;
		Vector3 scale = new Vector3(0.4f, 0.4f, 0.4f);
		Gizmos.color = Color.grey;
		Gizmos.DrawLine(s, e);
		Gizmos.color = Color.blue;
		Gizmos.DrawCube(s, scale);
		Gizmos.color = Color.red;
		Gizmos.DrawCube(e, scale);
	}
}
