// Stand-in for the Unity engine's math types (written for this project, not copied).
using N = System.Numerics.Matrix4x4;

namespace UnityEngine
{
	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float xMin => x;
		public float yMax => y + height;
		public static bool operator ==(Rect a, Rect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
		public static bool operator !=(Rect a, Rect b) => !(a == b);
		public override bool Equals(object o) => o is Rect r && this == r;
		public override int GetHashCode() => System.HashCode.Combine(x, y, width, height);
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	// Held as a System.Numerics matrix, which maps row vectors (p' = p * n): the transpose of Unity's layout.
	public struct Matrix4x4
	{
		N n;
		public static Matrix4x4 TRS(Vector3 p, Quaternion q, Vector3 s) => new Matrix4x4 { n =
			N.CreateScale(s.x, s.y, s.z) * N.CreateFromQuaternion(new System.Numerics.Quaternion(q.x, q.y, q.z, q.w)) * N.CreateTranslation(p.x, p.y, p.z) };
		public Matrix4x4 inverse { get { N.Invert(n, out N i); return new Matrix4x4 { n = i }; } }
		public static Vector4 operator *(Matrix4x4 m, Vector4 v)
		{
			var r = System.Numerics.Vector4.Transform(new System.Numerics.Vector4(v.x, v.y, v.z, v.w), m.n);
			return new Vector4(r.X, r.Y, r.Z, r.W);
		}
	}
}
