// Stand-in for the Unity engine: rays, planes, box colliders and the raycast against them, and the
// camera's screen rays (a pinhole camera with a vertical field of view).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's rays, planes, raycasts and the camera's projection.
	/// </summary>
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) => origin + direction * distance;
	}

	public struct Plane
	{
		Vector3 normal;
		float distance;
		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }

		public bool Raycast(Ray ray, out float enter)
		{
			float d = Vector3.Dot(ray.direction, normal);
			if (Math.Abs(d) < 1e-6f) { enter = 0; return false; }
			enter = -(Vector3.Dot(ray.origin, normal) + distance) / d;
			return enter > 0;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
	}

	public class Collider : Component { }

	// An axis-aligned box at the object's position, of its scale.
	public class BoxCollider : Collider { }

	public static class Physics
	{
		/// <summary>
		/// Only BoxColliders take part, with their rotation ignored; a ray starting inside a box
		/// hits it at distance 0, where Unity skips a collider that contains the origin.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			bool any = false;
			foreach (Object o in Object.FindObjectsOfType(typeof(BoxCollider)))
			{
				var box = (BoxCollider)o;
				if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
				Vector3 c = box.transform.position, half = box.transform.lossyScale * 0.5f;
				if (!Slab(origin, dir, c, half, out float t) || t > distance || (any && t >= hitInfo.distance)) continue;
				any = true;
				hitInfo = new RaycastHit { point = origin + dir * t, distance = t };
			}
			return any;
		}

		static bool Slab(Vector3 o, Vector3 d, Vector3 c, Vector3 half, out float tNear)
		{
			float near = 0, far = float.PositiveInfinity;
			float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, lo = { c.x - half.x, c.y - half.y, c.z - half.z }, hi = { c.x + half.x, c.y + half.y, c.z + half.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dd[i]) < 1e-9f)
				{
					if (oo[i] < lo[i] || oo[i] > hi[i]) { tNear = 0; return false; }
					continue;
				}
				float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
				if (t1 > t2) (t1, t2) = (t2, t1);
				near = Math.Max(near, t1);
				far = Math.Min(far, t2);
				if (near > far) { tNear = 0; return false; }
			}
			tNear = near;
			return true;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					var c = g.GetComponent<Camera>();
					if (c && c.enabled) return c;
				}
				return null;
			}
		}

		float tanHalf => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		float aspect => Screen.width / (float)Screen.height;

		public Ray ScreenPointToRay(Vector3 p)
		{
			float nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1;
			// The ray starts at the camera's position, where Unity's starts on the near clip
			// plane.
			return new Ray(transform.position, transform.rotation * new Vector3(nx * tanHalf * aspect, ny * tanHalf, 1));
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((l.x / (l.z * tanHalf * aspect) + 1) * 0.5f, (l.y / (l.z * tanHalf) + 1) * 0.5f, l.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}
}
