// Stand-in for the engine's object model (UnityEngine): Object, GameObject, Component, Transform and
// Instantiate, written for this game's build.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized]
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if ((object)go == null)
			{
				// An asset (material, clip, mesh): a shallow copy.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = Cloner.Clone(go);
			return (Object)map[original];
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool prefabRoot;
		readonly Transform tr;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tr = (Transform)Attach(typeof(Transform));
			PlayerLoop.objects.Add(this);
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform { get { return tr; } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }

		// True for prefabs and their children: kept out of the level.
		internal bool IsPrefab
		{
			get
			{
				for (Transform t = tr; (object)t != null; t = t.parent)
					if (t.gameObject.prefabRoot)
						return true;
				return false;
			}
		}

		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject g in PlayerLoop.Scene())
			{
				if (path.Length == 1 && g.name == path[0])
					return g;
				if (path.Length == 2 && g.transform.parent == null && g.name == path[0])
				{
					Transform t = g.transform.Find(path[1]);
					if (t != null)
						return t.gameObject;
				}
			}
			return null;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = Attach(type);
			// Awaken holds Awake back while a level is being built and sends none for prefab
			// objects, whereas Unity's AddComponent runs Awake before it returns when the object
			// is active.
			PlayerLoop.Awaken(c);
			return c;
		}

		// Creates the component (its field initializers and constructor run) without Awake.
		internal Component Attach(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			return c;
		}

		// Calls the named method (with the value, or with no argument) on every behaviour; one that
		// returns IEnumerator runs as a coroutine of its behaviour.
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					Messages.Send((MonoBehaviour)c, methodName, value);
		}
	}

	public class Component : Object
	{
		[NonSerialized]
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public Light light { get { return (Light)GetComponent(typeof(Light)); } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 scale = Vector3.one;
		[NonSerialized]
		Transform parentTr;
		[NonSerialized]
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = Normalized(value); } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }

		public Vector3 position
		{
			get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
			set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTr == null ? localRot : parentTr.rotation * localRot; }
			set { localRot = Normalized(parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentTr == null ? scale : Vector3.Scale(parentTr.lossyScale, scale); } }

		// Setting the parent keeps the world position, rotation and (as far as it can) scale.
		public Transform parent
		{
			get { return parentTr; }
			set
			{
				Vector3 pos = position, lossy = lossyScale;
				Quaternion rot = rotation;
				Link(value);
				position = pos;
				rotation = rot;
				scale = value == null ? lossy : Divide(lossy, value.lossyScale);
			}
		}

		internal void Link(Transform p)
		{
			if (parentTr != null)
				parentTr.children.Remove(this);
			parentTr = p;
			if (p != null)
				p.children.Add(this);
		}

		// Path of child names separated by '/'.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPos + localRot * Vector3.Scale(scale, p);
			return parentTr == null ? v : parentTr.TransformPoint(v);
		}

		/// <summary>
		/// Internal in this stub, while Unity's Transform.InverseTransformPoint is public.
		/// </summary>
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTr != null)
				p = parentTr.InverseTransformPoint(p);
			return Divide(Quaternion.Inverse(localRot) * (p - localPos), scale);
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		static Quaternion Normalized(Quaternion q)
		{
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return n < 1e-12f ? Quaternion.identity : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}
	}

	// Instantiate's copy: like the engine's serialization, it copies public and not [NonSerialized]
	// fields of scripts, all serialized state of engine components, and deep-copies
	// [Serializable] classes, arrays and Lists. References into the copied hierarchy are redirected.
	static class Cloner
	{
		static readonly object Skip = new object();

		internal static Dictionary<object, object> Clone(GameObject original)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<Component>();
			GameObject root = CopyTree(original, null, map, pairs);
			for (int i = 0; i < pairs.Count; i += 2)
				CopyFields(pairs[i], pairs[i + 1], pairs[i].GetType(), map);
			root.name = original.name + "(Clone)";
			for (int i = 1; i < pairs.Count; i += 2)
				PlayerLoop.Awaken(pairs[i]);
			return map;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> pairs)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			foreach (Component c in source.components)
			{
				if (c.destroyed)
					continue;
				Component d = c is Transform ? copy.transform : copy.Attach(c.GetType());
				map[c] = d;
				pairs.Add(c);
				pairs.Add(d);
			}
			copy.transform.Link(parent);
			foreach (Transform child in source.transform.children.ToArray())
				CopyTree(child.gameObject, copy.transform, map, pairs);
			return copy;
		}

		static void CopyFields(object source, object target, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Non-public script fields are never copied here, even ones marked
					// SerializeField, which Unity's Instantiate does copy.
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(engine || f.IsPublic))
						continue;
					object v = CopyValue(f.GetValue(source), map);
					if (v != Skip)
						f.SetValue(target, v);
				}
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			object mapped;
			if (v is Object)
				return map.TryGetValue(v, out mapped) ? mapped : v;
			Type t = v.GetType();
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++)
				{
					object e = CopyValue(a.GetValue(i), map);
					a.SetValue(e == Skip ? null : e, i);
				}
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
				{
					object c = CopyValue(e, map);
					list.Add(c == Skip ? null : c);
				}
				return list;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || v is Delegate)
				return Skip;
			object copy = Activator.CreateInstance(t, true);
			CopyFields(v, copy, t, map);
			return copy;
		}
	}
}
