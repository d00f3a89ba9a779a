// Stand-in for Unity's UnityEngine (Object, GameObject, Component, MonoBehaviour): Unity can't be
// had here, so this holds only what the scripts call, with no physics simulation and no drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class SerializeField : Attribute
	{
	}

	public class Object
	{
		internal bool destroyed;
		private string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as in Unity.
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (!a || !b)
				return !a && !b;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && !this;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj)
				Engine.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.keep = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (GameObject go in Engine.objects)
			{
				if (go.activeInHierarchy)
					found.AddRange(go.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed));
			}
			Array array = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				array.SetValue(found[i], i);
			return (Object[])array;
		}

		/// <summary>
		/// Copies the whole hierarchy with each component's field values; references into the copied
		/// hierarchy are pointed at the copies.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Keyed by reference: a destroyed object equals null.
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyTree((GameObject)original, null, map, pairs);
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!field.IsNotSerialized)
							field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
					}
				}
			}
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.localEulerAngles = new Vector3(0, 0, 2 * Mathf.Rad2Deg * (float)Math.Atan2(rotation.z, rotation.w));
			// Switched on like SetActive, so the copies get Awake and OnEnable.
			copy.activeSelf = false;
			copy.SetActive(((GameObject)original).activeSelf);
			return copy;
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.transform.GetType(), source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			foreach (Component c in source.components)
			{
				Component made = c is Transform ? copy.transform : copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
				map[c] = made;
				pairs.Add(new KeyValuePair<Component, Component>(c, made));
			}
			if (parent != null)
			{
				copy.transform.parentTransform = parent;
				parent.children.Add(copy.transform);
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, copy.transform, map, pairs);
			return copy;
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object mapped))
				return mapped;
			if (value is Object[] array && array.Any(e => e != null && map.ContainsKey(e)))
			{
				Object[] copy = (Object[])array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy[i] = (Object)Remap(copy[i], map);
				return copy;
			}
			if (value is Events.UnityEvent e)
				return e.CopyWith(target => (Object)Remap(target, map));
			return value;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool asset;
		[NonSerialized] internal bool keep;
		private Transform trans;

		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; } = true;

		public GameObject(string name) : this(typeof(Transform), name)
		{
		}

		/// <summary>
		/// A UI object is made with typeof(RectTransform), which becomes its transform.
		/// </summary>
		public GameObject(string name, params Type[] types) : this(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform), name)
		{
			foreach (Type t in types.Where(t => !typeof(Transform).IsAssignableFrom(t)))
				AddComponent(t);
		}

		internal GameObject(Type transformType, string name)
		{
			this.name = name;
			trans = (Transform)Attach((Component)Activator.CreateInstance(transformType, true));
			Engine.objects.Add(this);
		}

		public Transform transform { get { return trans; } }

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeSelf)
					return false;
				Transform parent = trans.parentTransform;
				return parent == null ? !asset : parent.gameObject.activeInHierarchy;
			}
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb)
				Engine.scripts.Add(mb);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = Attach((Component)Activator.CreateInstance(type, true));
			// Awake and OnEnable run at once on an active object.
			if (activeInHierarchy && c is MonoBehaviour mb)
				mb.Wake();
			return c;
		}

		public T GetComponent<T>()
		{
			return GetComponents<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.Where(c => !c.destroyed).OfType<T>().ToArray();
		}

		public void SetActive(bool value)
		{
			ChangeActive(this, () => activeSelf = value);
		}

		/// <summary>
		/// Runs a change that may switch objects of the tree on or off, then their Awake, OnEnable and
		/// OnDisable.
		/// </summary>
		internal static void ChangeActive(GameObject root, Action change)
		{
			List<GameObject> tree = root.Tree().ToList();
			List<bool> before = tree.Select(go => go.activeInHierarchy).ToList();
			change();
			for (int i = 0; i < tree.Count; i++)
			{
				if (tree[i].activeInHierarchy == before[i])
					continue;
				foreach (MonoBehaviour mb in tree[i].GetComponents<MonoBehaviour>())
				{
					if (before[i])
						mb.Sleep();
					else
						mb.Wake();
				}
			}
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform child in trans.children.ToList())
			{
				foreach (GameObject go in child.gameObject.Tree())
					yield return go;
			}
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
				Engine.Call(mb, methodName, value);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (this is MonoBehaviour mb && gameObject.activeInHierarchy)
					Engine.Call(mb, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Engine.Call(this, "Awake", null);
			}
			if (enabled)
				Engine.Call(this, "OnEnable", null);
		}

		internal void Sleep()
		{
			if (enabled)
				Engine.Call(this, "OnDisable", null);
		}

		/// <summary>
		/// Runs the routine up to its first yield at once; the frame loop resumes it.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Coroutine co = new Engine.Coroutine { owner = this, routine = routine };
			if (Engine.Step(co))
				Engine.coroutines.Add(co);
		}
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		private Vector3 localEuler;

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		// Angles read back normalised to [0, 360).
		public Vector3 localEulerAngles
		{
			get { return Normalise(localEuler); }
			set { localEuler = value; }
		}

		public Vector3 eulerAngles
		{
			get { return parentTransform == null ? localEulerAngles : Normalise(parentTransform.eulerAngles + localEuler); }
			set { localEuler = parentTransform == null ? value : value - parentTransform.eulerAngles; }
		}

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 s = parentTransform == null ? new Vector3(1, 1, 1) : parentTransform.lossyScale;
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public int childCount { get { return children.Count; } }

		/// <summary>
		/// Keeps the world position, angle and scale.
		/// </summary>
		public void SetParent(Transform newParent)
		{
			Vector3 worldPosition = position;
			Vector3 worldAngles = eulerAngles;
			Vector3 worldScale = lossyScale;
			GameObject.ChangeActive(gameObject, () =>
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = newParent;
				if (newParent != null)
					newParent.children.Add(this);
			});
			position = worldPosition;
			eulerAngles = worldAngles;
			Vector3 s = newParent == null ? new Vector3(1, 1, 1) : newParent.lossyScale;
			localScale = new Vector3(worldScale.x / s.x, worldScale.y / s.y, localScale.z);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform FindChild(string name)
		{
			return children.FirstOrDefault(c => c.name == name);
		}

		// Composes translation, z rotation and scale in x and y.
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector2 r = Rotate(new Vector2(p.x * s.x, p.y * s.y), eulerAngles.z);
			return position + new Vector3(r.x, r.y, p.z);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 d = p - position;
			Vector2 r = Rotate(d, -eulerAngles.z);
			return new Vector3(r.x / s.x, r.y / s.y, d.z);
		}

		internal static Vector2 Rotate(Vector2 v, float degrees)
		{
			float a = degrees * Mathf.Deg2Rad;
			float cos = (float)Math.Cos(a), sin = (float)Math.Sin(a);
			return new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
		}

		private static Vector3 Normalise(Vector3 v)
		{
			return new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z));
		}

		private static float Wrap(float a)
		{
			a %= 360f;
			if (a < 0)
				a += 360f;
			// Rounding error just under a whole turn reads as 0, as a stored 360 would.
			return a > 359.999f ? 0 : a;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}
}
