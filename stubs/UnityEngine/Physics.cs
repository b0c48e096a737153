// Stand-in for the Unity engine (not Unity): plain physics. Each fixed step moves every Rigidbody
// by its velocity (gravity and forces added, frozen axes held), then compares axis-aligned
// BoxCollider bounds: pairs that begin or stop overlapping raise OnTriggerEnter/Exit (either
// collider a trigger) or OnCollisionEnter/Exit, unless their layers were told to ignore each other.
// There is no collision response beyond that.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}

		/// <summary>Pushes away from the centre, weaker with distance, nothing beyond the radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (distance > explosionRadius) return;
			Vector3 dir = distance > 0 ? away / distance : Vector3.up;
			AddForce(dir * (explosionForce * (1 - distance / explosionRadius)), ForceMode.Force);
		}

		internal void Move(float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			transform.position += velocity * dt;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = (Rigidbody)t.gameObject.Find(typeof(Rigidbody));
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal virtual Bounds WorldBounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds WorldBounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				Vector3 s = Vector3.Scale(scale, size);
				return new Bounds(transform.position + Vector3.Scale(scale, center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }

		public bool Intersects(Bounds b)
		{
			Vector3 a0 = min, a1 = max, b0 = b.min, b1 = b.max;
			return a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y && a0.z < b1.z && b0.z < a1.z;
		}
	}

	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
		public Transform transform { get { return gameObject.transform; } }
	}

	public static class LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Racer", "Vehicle", "SportCar", "NGUI" };

		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly bool[,] ignored = new bool[32, 32];
		static Dictionary<long, KeyValuePair<Collider, Collider>> contacts = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		internal static void Reset()
		{
			Array.Clear(ignored, 0, ignored.Length);
			contacts.Clear();
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignored[layer1, layer2]; }

		struct Body
		{
			public Collider collider;
			public Rigidbody rigidbody;
			public Bounds bounds;
		}

		internal static void Step(float dt)
		{
			List<Rigidbody> moving = new List<Rigidbody>();
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in Engine.AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					if (c.destroyed) continue;
					if (c is Rigidbody rb) moving.Add(rb);
					else if (c is Collider col && col.enabled) colliders.Add(col);
				}
			}
			foreach (Rigidbody rb in moving) rb.Move(dt);
			List<Body> bodies = colliders.ConvertAll(col => new Body { collider = col, rigidbody = col.attachedRigidbody, bounds = col.WorldBounds });
			bodies.Sort((a, b) => a.bounds.min.z.CompareTo(b.bounds.min.z));
			Dictionary<long, KeyValuePair<Collider, Collider>> now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < bodies.Count; i++)
			{
				Body a = bodies[i];
				float maxZ = a.bounds.max.z;
				for (int j = i + 1; j < bodies.Count && bodies[j].bounds.min.z < maxZ; j++)
				{
					Body b = bodies[j];
					if (a.rigidbody == null && b.rigidbody == null || a.rigidbody == b.rigidbody) continue;
					if (ignored[a.collider.gameObject.layer, b.collider.gameObject.layer]) continue;
					if (!a.bounds.Intersects(b.bounds)) continue;
					Collider first = a.collider.id < b.collider.id ? a.collider : b.collider;
					Collider second = first == a.collider ? b.collider : a.collider;
					now[((long)first.id << 32) | (uint)second.id] = new KeyValuePair<Collider, Collider>(first, second);
				}
			}
			Dictionary<long, KeyValuePair<Collider, Collider>> before = contacts;
			contacts = now;
			foreach (var pair in now)
				if (!before.ContainsKey(pair.Key)) Contact(pair.Value.Key, pair.Value.Value, "Enter");
			foreach (var pair in before)
			{
				Collider a = pair.Value.Key, b = pair.Value.Value;
				// A pair that was switched off, disabled or destroyed leaves without a message.
				if (now.ContainsKey(pair.Key) || !Alive(a) || !Alive(b) || ignored[a.gameObject.layer, b.gameObject.layer]) continue;
				Contact(a, b, "Exit");
			}
		}

		static bool Alive(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

		static void Contact(Collider a, Collider b, string phase)
		{
			if (a.isTrigger || b.isTrigger)
			{
				Engine.Send(a.gameObject, "OnTrigger" + phase, b);
				Engine.Send(b.gameObject, "OnTrigger" + phase, a);
				return;
			}
			Collide(a, b, phase);
			Collide(b, a, phase);
		}

		static void Collide(Collider self, Collider other, string phase)
		{
			Collision collision = new Collision { collider = other, rigidbody = other.attachedRigidbody };
			Engine.Send(self.gameObject, "OnCollision" + phase, collision);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject) Engine.Send(rb.gameObject, "OnCollision" + phase, collision);
		}
	}
}
