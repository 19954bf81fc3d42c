// Stand-in for the Unity engine: objects, game objects, components, transforms and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Object
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		string objectName;
		internal bool destroyed;
		public virtual string name { get => objectName; set => objectName = value; }

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var c in Engine.comps)
				if (c is T t && c.Live) return t;
			return null;
		}

		public static T Instantiate<T>(T original, Transform parent = null) where T : Object
		{
			var go = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var made = new List<Component>();
			var root = Copy(go, map, made);
			foreach (var c in made) RemapFields(c, map);
			var t = root.transform;
			t.parentT = null;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			else { t.localPosition = go.transform.position; t.localRotation = go.transform.rotation; }
			root.name = go.name + "(Clone)";
			Engine.SyncTree(root);
			return (T)map[original];
		}

		// Memberwise copy of the object, its components and children; engine state is reset.
		static GameObject Copy(GameObject o, Dictionary<object, object> map, List<Component> made)
		{
			var g = (GameObject)o.MemberwiseClone();
			g.isAsset = false;
			g.components = new List<Component>();
			map[o] = g;
			Engine.objs.Add(g);
			foreach (var c in o.components)
			{
				var k = (Component)c.MemberwiseClone();
				k.gameObject = g; k.awoken = k.started = k.enabledSent = false;
				map[c] = k;
				g.components.Add(k);
				Engine.comps.Add(k);
				made.Add(k);
			}
			g.transform = (Transform)map[o.transform];
			g.transform.children = new List<Transform>();
			foreach (var child in o.transform.children)
			{
				var cg = Copy(child.gameObject, map, made);
				cg.transform.parentT = g.transform;
				g.transform.children.Add(cg.transform);
			}
			return g;
		}

		static void RemapFields(object o, Dictionary<object, object> map)
		{
			for (var t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(o), n = Remap(v, map);
					if (!ReferenceEquals(v, n)) f.SetValue(o, n);
				}
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out var r)) return r;
			if (v is UnityEventBase e)
			{
				var copy = e.Copy();
				copy.calls = e.calls.ConvertAll(d => RemapDelegate(d, map));
				return copy;
			}
			if (v is List<EventTrigger.Entry> l)
				return l.ConvertAll(x => new EventTrigger.Entry { eventID = x.eventID, callback = (EventTrigger.TriggerEvent)Remap(x.callback, map) });
			if (v is Object[] a)
			{
				var n = (Object[])a.Clone();
				for (int i = 0; i < n.Length; i++) n[i] = (Object)Remap(n[i], map);
				return n;
			}
			return v;
		}

		static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
		{
			Delegate r = null;
			foreach (var x in d.GetInvocationList())
			{
				var t = RemapTarget(x.Target, map);
				r = Delegate.Combine(r, ReferenceEquals(t, x.Target) ? x : Delegate.CreateDelegate(x.GetType(), t, x.Method));
			}
			return r;
		}

		// A component/GameObject of the original maps to its copy; a lambda closure is cloned with its fields remapped.
		static object RemapTarget(object t, Dictionary<object, object> map)
		{
			if (t == null) return null;
			if (map.TryGetValue(t, out var r)) return r;
			if (!t.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false)) return t;
			var c = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(t, null);
			map[t] = c;
			foreach (var f in t.GetType().GetFields(Fields))
			{
				object v = f.GetValue(c), n = v is Object ? Remap(v, map) : RemapTarget(v, map);
				if (!ReferenceEquals(v, n)) f.SetValue(c, n);
			}
			return c;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool isAsset;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; internal set; }

		public GameObject(string name = "New Game Object", params Type[] components)
		{
			this.name = name;
			Engine.objs.Add(this);
			Attach(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
			foreach (var t in components)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		internal bool Asset => isAsset || (transform.parentT != null && transform.parentT.gameObject.Asset);
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.SyncTree(this);
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			if (c is Transform t) transform = t;
			components.Add(c);
			Engine.comps.Add(c);
			Engine.Sync(c);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in r.types)
					if (GetComponent(t) == null) AddComponent(t);
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			return c;
		}

		Component GetComponent(Type type) => components.Find(c => type.IsInstanceOfType(c) && !c.destroyed);
		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T t && !c.destroyed) return t;
			return default;
		}
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(GameObject g, List<T> list, bool inactive)
		{
			if (!inactive && !g.activeInHierarchy) return;
			foreach (var c in g.components)
				if (c is T t && !c.destroyed) list.Add(t);
			foreach (var child in g.transform.children) Collect(child.gameObject, list, inactive);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var g in Engine.objs)
				if (g.tag == tag && !g.destroyed && g.activeInHierarchy && !g.Asset) return g;
			return null;
		}
	}

	public class Component : Object
	{
		internal bool awoken, started, enabledSent;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		internal bool Live => !destroyed && gameObject.activeInHierarchy && !gameObject.Asset;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled { get => on; set { if (on != value) { on = value; Engine.Sync(this); } } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (destroyed || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent => parentT;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition);
			set => localPosition = parentT == null ? value : Vector3.Scale(Quaternion.Inverse(parentT.rotation) * (value - parentT.position), Inv(parentT.lossyScale));
		}
		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 forward => rotation * Vector3.forward;
		static Vector3 Inv(Vector3 s) => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				localScale = p == null ? scale : Vector3.Scale(scale, Inv(p.lossyScale));
			}
			Engine.SyncTree(gameObject);
		}
	}

	public struct Rect
	{
		public float width, height;
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition
		{
			get => new Vector2(localPosition.x, localPosition.y);
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
		public Rect rect => new Rect { width = sizeDelta.x, height = sizeDelta.y };
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal Type[] types;
		public RequireComponent(params Type[] types) { this.types = types; }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}
}
