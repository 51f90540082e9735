// Stand-in for the Unity engine's scene objects (stubs/Unity): Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;

		public virtual string name { get; set; }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool deadA = (object)a == null || a.destroyed, deadB = (object)b == null || b.destroyed;
			return deadA || deadB ? deadA && deadB : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override bool Equals(object other) => ReferenceEquals(this, other);

		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object obj) => Engine.destroy(obj);

		public static T Instantiate<T>(T original) where T : Object
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			// Only a GameObject can be copied here, so any other original fails this cast, while
			// Unity also clones a single component together with its object and returns the copied
			// component.
			GameObject copy = copyTree((GameObject)(Object)original, null, map, sources);
			copy.name = original.name + "(Clone)";
			foreach (Component from in sources)
				copyFields(from, (Component)map[from], map);
			Engine.refresh(copy);
			return (T)(Object)copy;
		}

		static GameObject copyTree(GameObject g, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject copy = new GameObject(g.name, false);
			copy.activeSelf = g.activeSelf;
			map[g] = copy;
			foreach (Component c in g.components)
			{
				map[c] = c is Transform ? copy.transform : copy.add(c.GetType());
				sources.Add(c);
			}
			if (parent != null)
				copy.transform.attach(parent);
			foreach (Transform child in g.transform.children)
				copyTree(child.gameObject, copy.transform, map, sources);
			return copy;
		}

		// Game components get their public fields, engine components their
		// state; references into the copied tree point at the copies.
		static void copyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly && (t == typeof(MonoBehaviour) || !typeof(MonoBehaviour).IsAssignableFrom(t));
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || !engine && !f.IsPublic)
						continue;
					f.SetValue(to, copyValue(f.GetValue(from), map));
				}
			}
		}

		static object copyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array array)
			{
				Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					result.SetValue(copyValue(array.GetValue(i), map), i);
				return result;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList result = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					result.Add(copyValue(item, map));
				return result;
			}
			return value;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool live;

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool refresh)
		{
			this.name = name;
			// Every object gets a RectTransform here, whereas in Unity a GameObject made with new
			// gets a plain Transform.
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
			if (refresh)
				Engine.refresh(this);
		}

		public Transform transform { get; }

		public bool activeSelf { get; internal set; } = true;

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelf == value)
				return;
			activeSelf = value;
			Engine.refresh(this);
		}

		public static GameObject Find(string name)
		{
			// Only the name is matched, so a path with slashes finds nothing here, unlike Unity,
			// which follows such a path down the hierarchy.
			foreach (GameObject g in Engine.objects)
			{
				if (!g.destroyed && g.name == name && g.activeInHierarchy)
					return g;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component => (T)add(typeof(T));

		// The transform is always there (a RectTransform), so adding one answers it.
		internal Component add(Type type)
		{
			if (type.IsAssignableFrom(typeof(RectTransform)))
				return transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb)
				Engine.added(mb);
			return c;
		}

		// A missing engine component is added, since no scene file made it; game components are
		// null when missing, as in Unity.
		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T found)
					return found;
			}
			Type t = typeof(T);
			if (t.IsAbstract || !t.IsSubclassOf(typeof(Component)) || typeof(MonoBehaviour).IsAssignableFrom(t) || t.Assembly != typeof(Component).Assembly || t.Namespace?.StartsWith("UnityEngine") != true)
				return default(T);
			return (T)(object)add(t);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t)
					found.Add(t);
			}
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			collect(found, includeInactive);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		void collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			found.AddRange(GetComponents<T>());
			foreach (Transform child in transform.children)
				child.gameObject.collect(found, includeInactive);
		}
	}

	public class Component : Object
	{
		[field: NonSerialized] public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name
		{
			get => gameObject.name;
			set => gameObject.name = value;
		}

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get => on;
			set
			{
				if (on == value)
					return;
				on = value;
				if (this is MonoBehaviour mb)
					Engine.enabledChanged(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, enabledCalled;

		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.startCoroutine(this, routine);
	}

	public class Transform : Component
	{
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		[NonSerialized] Transform up;

		public Transform parent => up;

		public int childCount => children.Count;

		public Vector3 localScale { get; set; } = Vector3.one;

		public Quaternion rotation { get; set; }

		public Vector3 eulerAngles => rotation.eulerAngles;

		public void SetParent(Transform p)
		{
			up?.children.Remove(this);
			up = null;
			if (p != null)
				attach(p);
			Engine.refresh(gameObject);
		}

		internal void attach(Transform p)
		{
			up = p;
			p.children.Add(this);
		}

		// A child index the scene did not make is created empty on first use.
		public Transform GetChild(int index)
		{
			// Unity throws for an index past the last child instead of making one.
			while (children.Count <= index)
				new GameObject("child" + children.Count).transform.SetParent(this);
			return children[index];
		}

		public void SetSiblingIndex(int index)
		{
			up.children.Remove(this);
			up.children.Insert(Math.Clamp(index, 0, up.children.Count), this);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }

		public Vector2 offsetMin { get; set; }

		public Vector2 offsetMax { get; set; }
	}
}
