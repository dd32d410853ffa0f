// Stand-in for Unity's object model: Object (Instantiate, Destroy), GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform.
// Objects made with `new GameObject` belong to the scene unless PlayerLoop.MakePrefab marks them as a prefab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A deep copy of the prefab's hierarchy; references inside it point at the copies. The clone gets its Awake here.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			Component component = original as Component;
			GameObject root = component != null ? component.gameObject : (GameObject)(Object)original;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject clone = CopyHierarchy(root, null, copies);
			clone.name = root.name + "(Clone)";
			foreach (Object copy in copies.Values)
			{
				if (copy is Component && !(copy is Transform)) PointAtCopies(copy, copies);
			}
			// The rotation argument is ignored and the clone keeps the original's eulerAngles,
			// unlike Unity, which sets the clone's rotation from it.
			clone.transform.position = position;
			foreach (Object copy in copies.Values)
			{
				// Awake runs on every copied MonoBehaviour, even on an inactive object, unlike
				// Unity, which calls Awake on instantiation only for active objects.
				if (copy is MonoBehaviour) PlayerLoop.Call((MonoBehaviour)copy, "Awake");
			}
			return (T)copies[original];
		}

		static GameObject CopyHierarchy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(original.name);
			copies[original] = copy;
			copy.tag = original.tag;
			copy.layer = original.layer;
			copy.SetActive(original.activeSelf);
			foreach (Component component in original.components)
			{
				if (component is Transform)
				{
					if (component is RectTransform) copy.AddComponent<RectTransform>();
					Transform from = (Transform)component;
					copy.transform.localPosition = from.localPosition;
					copy.transform.localScale = from.localScale;
					copy.transform.eulerAngles = from.eulerAngles;
					copies[component] = copy.transform;
					continue;
				}
				Component componentCopy = (Component)component.MemberwiseClone();
				componentCopy.gameObject = copy;
				copy.components.Add(componentCopy);
				PlayerLoop.components.Add(componentCopy);
				copies[component] = componentCopy;
			}
			copy.transform.SetParent(parent, false);
			foreach (Transform child in original.transform.children.ToArray())
			{
				CopyHierarchy(child.gameObject, copy.transform, copies);
			}
			return copy;
		}

		static void PointAtCopies(Object copy, Dictionary<Object, Object> copies)
		{
			for (Type type = copy.GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(copy);
					Object reference = value as Object;
					if (reference != null && copies.ContainsKey(reference))
					{
						field.SetValue(copy, copies[reference]);
					}
					else if (value is Object[])
					{
						Object[] array = (Object[])((Object[])value).Clone();
						for (int i = 0; i < array.Length; i++)
						{
							if (array[i] != null && copies.ContainsKey(array[i])) array[i] = copies[array[i]];
						}
						field.SetValue(copy, array);
					}
				}
			}
		}

		/// <summary>
		/// Unlike Unity, which removes only the component when given one and destroys at the end of
		/// the frame, this stub marks the whole GameObject destroyed and inactive at once, even for
		/// a component. It leaves the object's components attached.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject gameObject = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (gameObject == null) return;
			gameObject.destroyed = true;
			gameObject.SetActive(false);
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool destroyed;
		internal bool prefab;
		bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			PlayerLoop.objects.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform { get; private set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool inScene { get { return !destroyed && !(transform.parent == null ? prefab : prefab || !transform.parent.gameObject.inScene); } }

		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			if (component is Transform)
			{
				Transform old = transform;
				transform = component as Transform;
				if (old != null)
				{
					components.Remove(old);
					transform.localPosition = old.localPosition;
					transform.localScale = old.localScale;
					transform.SetParent(old.parent, false);
					old.SetParent(null, false);
					foreach (Transform child in old.children.ToArray()) child.SetParent(transform, false);
				}
				components.Insert(0, component);
				return component;
			}
			components.Add(component);
			PlayerLoop.components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component component in components)
			{
				if (component is T) return component as T;
			}
			return null;
		}

		// Calls the method on every behaviour of the object, as animation events do.
		public void SendMessage(string methodName)
		{
			foreach (Component component in components.ToArray())
			{
				if (component is MonoBehaviour) PlayerLoop.Call((MonoBehaviour)component, methodName);
			}
		}

		// The first active object in the scene with this name.
		public static GameObject Find(string name)
		{
			foreach (GameObject gameObject in PlayerLoop.objects)
			{
				if (gameObject.name == name && gameObject.inScene && gameObject.activeInHierarchy) return gameObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs the routine to its first yield now; the player loop goes on with it.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			if (coroutine.Step()) PlayerLoop.coroutines.Add(coroutine);
			return coroutine;
		}
	}

	// Position follows the parents' position and scale; rotation is only kept.
	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		public Transform parent { get { return parentTransform; } }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays) position = world;
		}

		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set
			{
				if (parentTransform == null) { localPosition = value; return; }
				Vector3 offset = value - parentTransform.position, scale = parentTransform.lossyScale;
				localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
			}
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
	}
}
