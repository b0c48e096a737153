// Stand-in for the Unity engine (not Unity): plain physics. Each fixed step moves every Rigidbody
// by its velocity (gravity and forces added, frozen axes held), then compares BoxCollider boxes,
// turned with their objects, on the boxes' own axes: pairs that begin or stop overlapping raise
// OnTriggerEnter/Exit (either collider a trigger) or OnCollisionEnter/Exit, unless their layers were
// told to ignore each other. A body with a Rigidbody and a solid collider that overlaps a solid
// collider without one is put back out along the axis of least overlap and loses its velocity into
// that collider; triggers and pairs of two moving bodies get no other response.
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

		/// <summary>The box in the world: its centre, its half sizes along its own axes and those axes.</summary>
		internal virtual void WorldBox(out Vector3 centre, out Vector3 half, out Vector3[] axes)
		{
			centre = transform.position;
			half = Vector3.zero;
			axes = new[] { Vector3.right, Vector3.up, Vector3.forward };
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void WorldBox(out Vector3 centre, out Vector3 half, out Vector3[] axes)
		{
			Quaternion r = transform.rotation;
			Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
			centre = transform.TransformPoint(center);
			half = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			axes = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
		}
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }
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

		/// <summary>A collider's box this step, with the axis-aligned bounds around it.</summary>
		struct Body
		{
			public Collider collider;
			public Rigidbody rigidbody;
			public Vector3 centre, half;
			public Vector3[] axes;
			public Bounds bounds;

			public Body(Collider collider)
			{
				this.collider = collider;
				rigidbody = collider.attachedRigidbody;
				collider.WorldBox(out centre, out half, out axes);
				bounds = new Bounds(centre, 2 * new Vector3(Reach(half, axes, Vector3.right), Reach(half, axes, Vector3.up), Reach(half, axes, Vector3.forward)));
			}
		}

		/// <summary>How far a box reaches from its centre along a direction.</summary>
		static float Reach(Vector3 half, Vector3[] axes, Vector3 l)
		{
			return half.x * Mathf.Abs(Vector3.Dot(axes[0], l)) + half.y * Mathf.Abs(Vector3.Dot(axes[1], l)) + half.z * Mathf.Abs(Vector3.Dot(axes[2], l));
		}

		/// <summary>Whether two boxes overlap on each of their axes; the least overlap is depth along
		/// the axis that points from a to b.</summary>
		static bool Overlap(Body a, Body b, out Vector3 axis, out float depth)
		{
			axis = Vector3.zero;
			depth = float.MaxValue;
			Vector3 d = b.centre - a.centre;
			foreach (Vector3[] axes in new[] { a.axes, b.axes })
				foreach (Vector3 l in axes)
				{
					float along = Vector3.Dot(d, l), overlap = Reach(a.half, a.axes, l) + Reach(b.half, b.axes, l) - Mathf.Abs(along);
					if (overlap <= 0) return false;
					if (overlap < depth)
					{
						depth = overlap;
						axis = along < 0 ? -l : l;
					}
				}
			return true;
		}

		/// <summary>Moves the body, where it is now, out of the wall along the axis of least overlap and
		/// stops its velocity into the wall.</summary>
		static void PushOut(Body body, Body wall)
		{
			Rigidbody rb = body.rigidbody;
			if (rb.isKinematic || !Overlap(wall, new Body(body.collider), out Vector3 axis, out float depth)) return;
			rb.transform.position += axis * depth;
			float into = Vector3.Dot(rb.velocity, axis);
			if (into < 0) rb.velocity -= axis * into;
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
			List<Body> bodies = colliders.ConvertAll(col => new Body(col));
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
					if (!Overlap(a, b, out _, out _)) continue;
					Collider first = a.collider.id < b.collider.id ? a.collider : b.collider;
					Collider second = first == a.collider ? b.collider : a.collider;
					now[((long)first.id << 32) | (uint)second.id] = new KeyValuePair<Collider, Collider>(first, second);
					if (a.collider.isTrigger || b.collider.isTrigger || (a.rigidbody == null) == (b.rigidbody == null)) continue;
					if (b.rigidbody != null) PushOut(b, a);
					else PushOut(a, b);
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
