// Stand-in for the Unity engine: Rigidbody (velocity only), box colliders, raycasts and the camera's rays.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		internal void Integrate(float dt)
		{
			if (dt == 0) return;
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	// A collider is a box around its transform (the transform's scale times its size).
	public class Collider : Component
	{
		public bool enabled = true;
		internal virtual Vector3 Center => Vector3.zero;
		internal virtual Vector3 Size => Vector3.one;
		internal bool Hit(Ray ray, out float dist)
		{
			dist = 0;
			var t = transform;
			Vector3 s = Vector3.Scale(t.lossyScale, Size) * 0.5f;
			Quaternion inv = Quaternion.Inverse(t.rotation);
			Vector3 o = inv * (ray.origin - t.TransformPoint(Center)), d = inv * ray.direction;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z, si = Math.Abs(i == 0 ? s.x : i == 1 ? s.y : s.z);
				if (Math.Abs(di) < 1e-8f) { if (oi < -si || oi > si) return false; continue; }
				float a = (-si - oi) / di, b = (si - oi) / di;
				if (a > b) { float x = a; a = b; b = x; }
				near = Math.Max(near, a); far = Math.Min(far, b);
				if (near > far) return false;
			}
			if (far < 0) return false;
			// A ray that starts inside a box hits it at distance 0 here, while Unity's raycasts do
			// not detect a collider that contains the ray's origin.
			dist = Math.Max(near, 0);
			return true;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Vector3 Center => center;
		internal override Vector3 Size => size;
	}
	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>
		/// Every enabled collider on an active object is tested with no layer mask, while Unity's
		/// Raycast by default skips the Ignore Raycast layer.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default(RaycastHit);
			float best = maxDistance;
			bool found = false;
			foreach (var g in EngineHost.objects)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (var c in g.comps)
					if (c is Collider col && col.enabled && col.Hit(ray, out float d) && d <= best)
					{
						best = d; found = true;
						hit = new RaycastHit { collider = col };
					}
			}
			return found;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, orthographicSize = 5;
		public bool orthographic;
		public float aspect => (float)Screen.width / Screen.height;
		public static Camera main
		{
			get
			{
				foreach (var g in GameObject.FindGameObjectsWithTag("MainCamera"))
					foreach (var c in g.comps) if (c is Camera cam && cam.enabled) return cam;
				return null;
			}
		}
		// Half extents of the view at distance 1 (perspective) or of the box (orthographic).
		Vector2 Half => orthographic ? new Vector2(orthographicSize * aspect, orthographicSize)
			: new Vector2((float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * aspect, (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad));
		Vector2 Ndc(Vector3 p) => new Vector2(2 * p.x / Screen.width - 1, 2 * p.y / Screen.height - 1);
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector2 n = Ndc(p), h = Half;
			var t = transform;
			if (orthographic) return new Ray(t.position + t.rotation * new Vector3(n.x * h.x, n.y * h.y, 0), t.forward);
			return new Ray(t.position, t.rotation * new Vector3(n.x * h.x, n.y * h.y, 1));
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector2 n = Ndc(p), h = Half;
			var t = transform;
			if (orthographic) return t.position + t.rotation * new Vector3(n.x * h.x, n.y * h.y, p.z);
			return t.position + t.rotation * new Vector3(n.x * h.x * p.z, n.y * h.y * p.z, p.z);
		}
	}
}
