// Stand-in for Unity's object model: objects, game objects, components and transforms, with Unity's
// null semantics for destroyed objects. The frame loop that drives them is in Engine.cs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return o is null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Deferred to the end of the frame, as Unity does.</summary>
		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go) go.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.objects.Where(go => go).SelectMany(go => go.components).Where(c => c && type.IsInstanceOfType(c)).ToArray<Object>();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return gameObject.GetComponentsInChildren(type, includeInactive); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub, so changing it sends no OnEnable or OnDisable as Unity does;
		/// the engine loop only reads it to skip Start and the updates.
		/// </summary>
		public bool enabled = true;
	}

	/// <summary>Declares no messages: the engine finds Awake, Start, Update and the rest by name.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;

		public int layer;

		public Transform transform { get; }

		public GameObject()
		{
			name = "New Game Object";
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public Camera camera { get { return GetComponents(typeof(Camera)).FirstOrDefault() as Camera; } }

		/// <summary>Creates the component and runs its Awake at once, as Unity does.</summary>
		public Component AddComponent(Type componentType) { return AddComponent<Component>(componentType, null); }

		/// <summary>For the host's scenes: the values a scene file holds are set before Awake.</summary>
		internal T AddComponent<T>(Type componentType, Action<T> sceneValues) where T : Component
		{
			T component = (T)Activator.CreateInstance(componentType);
			component.gameObject = this;
			components.Add(component);
			sceneValues?.Invoke(component);
			// Only Awake is sent here; Unity also sends OnEnable to an enabled behaviour at this
			// point.
			if (component is MonoBehaviour) Engine.Send(component, "Awake");
			return component;
		}

		public Component[] GetComponents(Type type)
		{
			return components.Where(c => c && type.IsInstanceOfType(c)).ToArray();
		}

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

		/// <summary>This object first, then its children depth first.</summary>
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			// includeInactive is passed down but never used, since objects in this stub have no
			// active state; in Unity, false leaves out inactive objects.
			List<Component> result = new List<Component>(GetComponents(type));
			foreach (Transform child in transform.children)
				result.AddRange(child.gameObject.GetComponentsInChildren(type, includeInactive));
			return result.ToArray();
		}
	}

	/// <summary>Position, rotation and scale relative to the parent; setting parent keeps the world pose.</summary>
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				parentTransform?.children.Add(this);
				Vector3 parentScale = parentTransform ? parentTransform.lossyScale : Vector3.one;
				localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
				rotation = worldRotation;
				position = worldPosition;
			}
		}

		static float Divide(float a, float b) { return b == 0 ? a : a / b; }

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				for (Transform p = parentTransform; p; p = p.parentTransform) s = new Vector3(s.x * p.localScale.x, s.y * p.localScale.y, s.z * p.localScale.z);
				return s;
			}
		}

		public Vector3 position
		{
			get { return parentTransform ? parentTransform.TransformPoint(localPosition) : localPosition; }
			set { localPosition = parentTransform ? parentTransform.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return parentTransform ? parentTransform.rotation * localRotation : localRotation; }
			set { localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 scaled = new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
			Vector3 local = localPosition + localRotation * scaled;
			return parentTransform ? parentTransform.TransformPoint(local) : local;
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = parentTransform ? parentTransform.InverseTransformPoint(point) : point;
			Vector3 unrotated = Quaternion.Inverse(localRotation) * (local - localPosition);
			return new Vector3(Divide(unrotated.x, localScale.x), Divide(unrotated.y, localScale.y), Divide(unrotated.z, localScale.z));
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Color backgroundColor;
	}
}
