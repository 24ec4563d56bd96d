// Stand-in for UnityEngine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform): scene objects, components, Invoke and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name;
		public virtual string name { get => _name; set => _name = value; }

		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => a is null || b is null ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		public static void Destroy(Object obj, float t = 0)
		{
			if (!Dead(obj))
				Engine.destroys.Add((obj, Time.time + t));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (Object o in map.Values.ToList())
				if (o is Component c && !(o is Transform))
					for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							f.SetValue(c, Remap(f.GetValue(c), map));
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Add(copy);
			foreach (MonoBehaviour b in copy.GetComponentsInChildren<MonoBehaviour>())
				Engine.Send(b, "Awake");
			return map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, false, source.transform is RectTransform) { tag = source.tag, activeSelf = source.activeSelf };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.Attach(parent);
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				var clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour b)
					b.started = false;
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		// Points what a copied field holds at the copy's own parts; materials are copied, as Unity's renderer.material is.
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Material m)
				return m.Copy();
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array a)
			{
				var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		public override bool Equals(object other) => other is Object o && this == o;
		public override int GetHashCode() => base.GetHashCode();
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; }
		internal readonly List<Component> components = new List<Component>();

		// Of the components named, only a RectTransform is taken: it stands as the object's transform.
		public GameObject(string name, params Type[] components) : this(name, true, components.Contains(typeof(RectTransform))) { }

		internal GameObject(string name, bool inScene, bool rect = false)
		{
			this.name = name;
			transform = rect ? new RectTransform { gameObject = this } : new Transform { gameObject = this };
			components.Add(transform);
			if (inScene)
				Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Unlike Unity, which sends OnEnable or OnDisable when this changes an object's active
		/// state, this stub sends no message.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		/// <summary>
		/// Unity calls Awake on an added script at once when its object is active; this stub sends
		/// no message.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T[] GetComponentsInChildren<T>() =>
			components.OfType<T>().Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

		/// <summary>
		/// This stub matches only an exact name; Unity also accepts a path of names split by
		/// slashes.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		/// <summary>
		/// In this stub a tag that is not defined gives an empty array, where Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.behaviour == this && i.method == methodName);
	}

	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

		public Vector3 position
		{
			get => _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition);
			set => localPosition = _parent == null ? value : Divide(Quaternion.Inverse(_parent.rotation) * (value - _parent.position), _parent.lossyScale);
		}

		public Quaternion rotation
		{
			get => _parent == null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public Transform root => _parent == null ? this : _parent.root;

		// Setting the parent keeps the world pose.
		public Transform parent
		{
			get => _parent;
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				Attach(value);
				position = p;
				rotation = r;
				localScale = value == null ? s : Divide(s, value.lossyScale);
			}
		}

		internal void Attach(Transform parent)
		{
			_parent?.children.Remove(this);
			_parent = parent;
			parent?.children.Add(this);
		}

		static Vector3 Divide(Vector3 v, Vector3 s) => new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
	}

	/// <summary>
	/// Unlike Unity's, this RectTransform has no anchors, pivot or size.
	/// </summary>
	public class RectTransform : Transform
	{
	}
}
