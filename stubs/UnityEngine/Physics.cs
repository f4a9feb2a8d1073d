// Stand-in for the engine (UnityEngine): Camera with perspective maths, colliders, rigidbodies and
// Physics. Raycasts meet the colliders' world bounds; rigidbodies move by velocity and gravity each
// fixed step; OnTriggerEnter and OnCollisionEnter fire when two colliders' bounds begin to meet.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
		public bool orthographic;
		public Color backgroundColor;
		public int cullingMask = -1;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera main { get { GameObject go = Engine.objects.FirstOrDefault(o => o && o.activeInHierarchy && o.tag == "MainCamera" && o.GetComponent<Camera>() != null); return go != null ? go.GetComponent<Camera>() : null; } }

		/// <summary>The ray from the camera through a screen point, in world space.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float nx = position.x / Screen.width * 2f - 1f, ny = position.y / Screen.height * 2f - 1f;
			Vector3 local = new Vector3(nx * tan * aspect, ny * tan, 1f);
			return new Ray(transform.position, transform.TransformDirection(local).normalized);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = transform.InverseTransformDirection(position - transform.position);
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (v.z == 0f) return new Vector3(0, 0, 0);
			float nx = v.x / (v.z * tan * aspect), ny = v.y / (v.z * tan);
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Ray r = ScreenPointToRay(position);
			Vector3 local = transform.InverseTransformDirection(r.direction);
			return r.origin + r.direction * (position.z / local.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 s = WorldToScreenPoint(position);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position) { return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z)); }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public PhysicMaterial material;
		public Rigidbody attachedRigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
		/// <summary>The collider's axis-aligned bounds in world space.</summary>
		public Bounds bounds { get { return new Bounds(transform.TransformPoint(Center), Vector3.Scale(Abs(transform.lossyScale), Size)); } }
		internal virtual Vector3 Center { get { return Vector3.zero; } }
		internal virtual Vector3 Size { get { return new Vector3(1, 1, 1); } }
		static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
	}
	public class PhysicMaterial : Object { }
	public class BoxCollider : Collider
	{
		public Vector3 center, size = new Vector3(1, 1, 1);
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { return size; } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { return new Vector3(2 * radius, 2 * radius, 2 * radius); } }
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size
		{
			get
			{
				float d = 2 * radius, h = Mathf.Max(height, d);
				return new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
			}
		}
	}
	public class MeshCollider : Collider { }

	public enum ForceMode { Force, Acceleration, Impulse = 1, VelocityChange = 2 }
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag, angularDrag = 0.05f, sleepVelocity = 0.14f;
		public bool useGravity = true, isKinematic, detectCollisions = true, freezeRotation;
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += mode == ForceMode.Force ? force * (Time.fixedDeltaTime / mass) : mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force / mass;
		}
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force)); }
		public void AddTorque(Vector3 torque) { angularVelocity += torque * (Time.fixedDeltaTime / mass); }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
		public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.TransformDirection(torque)); }
		public void AddRelativeTorque(float x, float y, float z) { AddRelativeTorque(new Vector3(x, y, z)); }
		public void Sleep() { velocity = angularVelocity = Vector3.zero; }
		public void WakeUp() { }
	}

	/// <summary>A force added to its rigidbody each fixed step.</summary>
	public class ConstantForce : Behaviour { public Vector3 force, relativeForce, torque; }

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity); }
		/// <summary>The nearest enabled collider of an active object whose world bounds the ray meets within the distance; as in the engine, not one that the ray starts inside.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				if (!c.bounds.IntersectRay(ray, out float d) || d <= 0f || d > best) continue;
				best = d; found = true;
				hitInfo = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d, normal = -ray.direction };
			}
			return found;
		}
		public static bool Raycast(Ray ray, float distance) { return Raycast(ray, out RaycastHit _, distance); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(ray, out hitInfo, distance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(new Ray(origin, direction), out hitInfo, distance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { return Raycast(new Ray(origin, direction), out RaycastHit _, distance); }

		static List<Collider> Colliders()
		{
			return Engine.objects.Where(o => o && o.activeInHierarchy).SelectMany(o => o.components).OfType<Collider>().Where(c => c && c.enabled).ToList();
		}

		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>One fixed step: rigidbodies move, then contacts that begin fire their messages on both objects.</summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody r in Engine.objects.Where(o => o && o.activeInHierarchy).SelectMany(o => o.components).OfType<Rigidbody>().Where(r => r && !r.isKinematic).ToList())
			{
				if (r.useGravity) r.velocity += gravity * dt;
				ConstantForce push = r.GetComponent<ConstantForce>();
				if (push != null && push.enabled) r.velocity += (push.force + r.transform.TransformDirection(push.relativeForce)) * (dt / r.mass);
				r.velocity *= Mathf.Clamp01(1f - r.drag * dt);
				r.transform.position += r.velocity * dt;
				r.transform.rotation = Quaternion.Euler(r.angularVelocity * (dt * Mathf.Rad2Deg)) * r.transform.rotation;
			}
			List<Collider> all = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || (a.attachedRigidbody == null && b.attachedRigidbody == null)) continue;
					if (!a.bounds.Intersects(b.bounds)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					if (a.isTrigger || b.isTrigger) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
					else
					{
						Send(a, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = Velocity(a) - Velocity(b) });
						Send(b, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = Velocity(b) - Velocity(a) });
					}
				}
			touching.Clear();
			touching.UnionWith(now);
		}
		static Vector3 Velocity(Collider c) { Rigidbody r = c.attachedRigidbody; return r != null ? r.velocity : Vector3.zero; }
		static void Send(Collider c, string message, object value)
		{
			if (!c) return;
			foreach (MonoBehaviour b in c.gameObject.components.OfType<MonoBehaviour>().ToList())
				if (b && b.enabled) Engine.Deliver(b, message, value);
		}
	}
}

namespace UnityEngine
{
	/// <summary>An axis-aligned box in world space.</summary>
	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }
		public bool Intersects(Bounds b)
		{
			return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
		}
		/// <summary>Where the ray enters the box, as a distance along it (0 where it starts inside).</summary>
		public bool IntersectRay(Ray ray, out float distance)
		{
			float near = 0f, far = float.MaxValue;
			Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, los = { lo.x, lo.y, lo.z }, his = { hi.x, hi.y, hi.z };
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f) { if (os[i] < los[i] || os[i] > his[i]) return false; continue; }
				float t1 = (los[i] - os[i]) / ds[i], t2 = (his[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return false;
			}
			distance = near;
			return true;
		}
	}
}
