// Stand-in for the Unity engine (host): the scene of GameObjects, components, messages, keyboard and log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static implicit operator bool(Object o) => o is not null;

		public static T FindAnyObjectByType<T>() where T : Object => GameObject.scene.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

		/// <summary>
		/// Runs at once, sending OnDestroy and removing the object from the scene; Unity delays
		/// destruction to the end of the frame.
		/// </summary>
		public static void Destroy(GameObject gameObject)
		{
			gameObject.SendMessage("OnDestroy");
			GameObject.scene.Remove(gameObject);
		}

		public override string ToString() => name + " (" + GetType().FullName + ")";
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		public static void print(object message) => Debug.Log(message);
	}

	public class GameObject : Object
	{
		public static readonly List<GameObject> scene = new();
		private readonly List<Component> components = new();
		public readonly Transform transform = new();

		public GameObject(string name)
		{
			this.name = name;
			scene.Add(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public static GameObject Find(string name) => scene.Find(g => g.name == name);

		public void SendMessage(string methodName)
		{
			foreach (var component in components)
			{
				var type = component.GetType();
				MethodInfo method;
				while ((method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) == null && type.BaseType != null)
				{
					type = type.BaseType;
				}
				method?.Invoke(component, null);
			}
		}
	}

	public class Transform
	{
		public Vector3 position;
		public Transform parent;
	}

	public struct Vector3(float x, float y, float z)
	{
		public float x = x, y = y, z = z;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public enum KeyCode
	{
		M = 109
	}

	public static class Input
	{
		public static readonly HashSet<KeyCode> KeysDown = new();

		/// <summary>
		/// True until the key is removed from KeysDown; in Unity it is true only in the frame the
		/// key was pressed.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);
	}

	public class SerializeFieldAttribute : Attribute
	{
	}
}
