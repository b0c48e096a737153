// Stand-in for the Unity engine (not Unity): Object, GameObject and Component, the object model
// the game's scripts are written against. Only the members the scripts call, each doing the plain
// real thing. Where the scene would hold an object or the inspector a component, Transform.Find,
// GameObject.Find and GetComponent make a blank one instead (see Engine.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A scene object model in which objects live in Engine's root list, components sit in a list
	/// on their GameObject, and scene changes are reported to Engine. Calls to look up an object, a
	/// child or a component make a blank one when none is found.
	/// </summary>
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal readonly int id = ++lastId;
		static int lastId;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && this == null; }

		public override int GetHashCode() { return id; }

		/// <summary>
		/// Gives the bare name; Unity's Object.ToString adds the type in parentheses after the
		/// name.
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return Engine.Clone(original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Engine.Clone(original);
			Transform t = clone is GameObject go ? go.transform : ((Component)clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }

		public static void Destroy(Object obj, float t) { if (obj != null) Engine.Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset, keep, building;
		bool activeFlag = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.MakingAssets;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (!isAsset) Engine.roots.Add(this);
		}

		public Transform transform { get; private set; }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeFlag; } }

		public bool activeInHierarchy
		{
			get { return activeFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool InScene { get { return !isAsset && !destroyed && !building; } }

		public void SetActive(bool value)
		{
			if (value == activeFlag) return;
			bool was = activeInHierarchy;
			activeFlag = value;
			if (was != activeInHierarchy && InScene) Engine.ActiveChanged(this, !was);
		}

		public Component AddComponent(Type type)
		{
			// Only the first type named in each RequireComponent (m_Type0) is added; Unity adds
			// each of the up to three types the attribute names.
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (Find(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (InScene) Engine.Added(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component Find(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		/// <summary>
		/// A component the object lacks is added, standing in for the inspector's wiring; abstract
		/// types give null.
		/// </summary>
		public Component GetComponent(Type type)
		{
			Component c = Find(type);
			if (c == null && !type.IsAbstract && typeof(Component).IsAssignableFrom(type)) c = AddComponent(type);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			Collect(transform, list);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, List<T> list) where T : Component
		{
			if (!t.gameObject.activeInHierarchy && !t.gameObject.isAsset) return;
			foreach (Component c in t.gameObject.components)
				if (c is T tc && !c.destroyed) list.Add(tc);
			foreach (Transform child in t.children) Collect(child, list);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value); }

		/// <summary>
		/// The options argument is dropped. In Unity it decides whether a message that no method
		/// receives is reported as an error.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value); }

		/// <summary>
		/// A name with '/' is a path from a root object. An object that no scene holds is made
		/// blank at that place, standing in for the missing scene.
		/// </summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			GameObject root = null;
			// An inactive match is still taken when no active one exists, while Unity's
			// GameObject.Find skips inactive objects.
			foreach (GameObject go in Engine.AllObjects())
				if (go.name == parts[0] && (parts.Length == 1 || go.transform.parent == null) && (root == null || go.activeInHierarchy && !root.activeInHierarchy))
					root = go;
			if (root == null) root = new GameObject(parts[0]);
			return parts.Length == 1 ? root : root.transform.Find(name.Substring(parts[0].Length + 1)).gameObject;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.AllObjects())
				if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (value == enabledFlag) return;
				enabledFlag = value;
				if (gameObject != null && gameObject.InScene && gameObject.activeInHierarchy) Engine.EnabledChanged(this, value);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(System.Collections.IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { Engine.CancelInvoke(this, null); }

		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
	}

	public sealed class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 lossyScale { get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); } }

		public Vector3 position
		{
			get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		/// <summary>
		/// Setting the parent keeps the world position, rotation and scale, as Unity does.
		/// </summary>
		public Transform parent { get { return parentT; } set { SetParent(value, true); } }

		public Transform root { get { return parentT == null ? this : parentT.root; } }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentT) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			if (parentT != null) parentT.children.Remove(this);
			else Engine.roots.Remove(gameObject);
			parentT = newParent;
			if (parentT != null) parentT.children.Add(this);
			else if (!gameObject.isAsset) Engine.roots.Add(gameObject);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = parentT == null ? Vector3.one : parentT.lossyScale;
				localScl = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
			}
			if (was != gameObject.activeInHierarchy && gameObject.InScene) Engine.ActiveChanged(gameObject, !was);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// A path no child holds is made of blank objects, standing in for the missing scene.
		/// </summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = t.children.Find(c => c.name == part && !c.destroyed);
				if (next == null)
				{
					bool making = Engine.MakingAssets;
					Engine.MakingAssets = t.gameObject.isAsset;
					next = new GameObject(part).transform;
					Engine.MakingAssets = making;
					next.SetParent(t, false);
				}
				t = next;
			}
			return t;
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) localRot = localRot * Quaternion.Euler(eulers);
			else rotation = Quaternion.Euler(eulers) * rotation;
		}

		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) { Rotate(new Vector3(x, y, z), relativeTo); }

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}

		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z), relativeTo); }
	}
}
