// Stand-in for the Unity engine (written for this project from its callers): renderers, materials, shaders, textures, meshes (real CombineMeshes), Light, QualitySettings, Gizmos; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material materialValue;
		[System.NonSerialized] bool ownMaterial;

		public bool enabled = true;
		public bool castShadows = true, receiveShadows = true;

		public Material sharedMaterial { get { return materialValue; } set { materialValue = value; ownMaterial = false; } }
		// This renderer's own copy of its material, made at the first use as in Unity.
		public Material material
		{
			get
			{
				if (!ownMaterial) { materialValue = materialValue == null ? new Material(Shader.Find("Diffuse")) : new Material(materialValue); ownMaterial = true; }
				return materialValue;
			}
			set { sharedMaterial = value; }
		}

		// The world box around the mesh of the object's MeshFilter.
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Vector3[] v = filter == null || filter.sharedMesh == null ? new Vector3[0] : filter.sharedMesh.vertices;
				return v.Length == 0 ? new Bounds(transform.position, Vector3.zero) : Physics.BoundsOf(v.Select(p => transform.TransformPoint(p)));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset, mainTextureScale = new Vector2(1f, 1f);

		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader; color = source.color; mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale;
			floats = new Dictionary<string, float>(source.floats);
		}

		// The queue the shader draws in: transparent shaders after the opaque geometry (2000).
		public int renderQueue { get { return shader != null && shader.name.Contains("Transparent") ? 3000 : 2000; } }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		// Merges the meshes into this one, each moved by its matrix, as one submesh.
		public void CombineMeshes(CombineInstance[] combine)
		{
			List<Vector3> v = new List<Vector3>(), n = new List<Vector3>();
			List<Vector2> u = new List<Vector2>();
			List<int> t = new List<int>();
			foreach (CombineInstance c in combine.Where(c => c.mesh != null))
			{
				int first = v.Count;
				v.AddRange(c.mesh.vertices.Select(p => (Vector3)(c.transform * new Vector4(p.x, p.y, p.z, 1f))));
				n.AddRange(c.mesh.normals.Select(d => ((Vector3)(c.transform * (Vector4)d)).normalized));
				u.AddRange(c.mesh.uv);
				t.AddRange(c.mesh.triangles.Select(i => first + i));
			}
			vertices = v.ToArray();
			normals = n.Count == v.Count ? n.ToArray() : new Vector3[0];
			uv = u.Count == v.Count ? u.ToArray() : new Vector2[0];
			triangles = t.ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		Mesh meshValue;
		[System.NonSerialized] bool ownMesh;

		public Mesh sharedMesh { get { return meshValue; } set { meshValue = value; ownMesh = false; } }
		// This filter's own copy of its mesh, made at the first use unless the mesh was set through here.
		public Mesh mesh
		{
			get
			{
				if (!ownMesh && meshValue != null) { meshValue = Instantiate(meshValue); ownMesh = true; }
				return meshValue;
			}
			set { meshValue = value; ownMesh = true; }
		}
	}

	public class Light : Behaviour { }

	public static class QualitySettings
	{
		public static int masterTextureLimit;
		public static void DecreaseLevel() { }
	}

	// Editor drawing: nothing is drawn.
	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
