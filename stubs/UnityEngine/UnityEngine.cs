// Stand-in for the Unity engine: the objects, messages, asset bundles, logging and application
// settings that the launcher calls, and Player, the host's frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Destroys at once, where Unity waits until the end of the current frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is Component component)
			{
				component.gameObject.RemoveComponent(component);
			}
			else if (obj is GameObject gameObject)
			{
				gameObject.DestroyObject();
			}
		}

		/// <summary>
		/// Does nothing here, unlike Unity, which keeps the object across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
		{
			return GameObject.scene.Where(go => includeInactive || go.activeSelf)
				.SelectMany(go => go.components.Prepend<Object>(go)).OfType<T>().ToArray();
		}
	}

	public class Component : Object
	{
		internal bool awake;
		internal bool started;

		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name
		{
			get => gameObject.name;
			set => gameObject.name = value;
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal void Send(string message, params object[] args)
		{
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class Transform : Component
	{
		private Transform parent;
		private readonly List<Transform> children = new List<Transform>();

		public int childCount => children.Count;

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetParent(Transform newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			parent?.children.Add(this);
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			AddComponent<Transform>();
			scene.Add(this);
		}

		public bool activeSelf { get; private set; }

		public Transform transform => (Transform)components[0];

		public static GameObject Find(string name)
		{
			return scene.FirstOrDefault(go => go.activeSelf && go.name == name);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			var component = (Component)Activator.CreateInstance(componentType, true);
			component.gameObject = this;
			components.Add(component);
			if (activeSelf)
			{
				Enable(component);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		/// <summary>
		/// Only this object's components get OnEnable or OnDisable, where Unity also enables or
		/// disables the active components of its children.
		/// </summary>
		public void SetActive(bool value)
		{
			if (value == activeSelf)
			{
				return;
			}
			activeSelf = value;
			foreach (var component in components.ToArray())
			{
				if (value)
				{
					Enable(component);
				}
				else
				{
					component.Send("OnDisable");
				}
			}
		}

		/// <summary>
		/// A component without the method is skipped silently, whereas Unity's default options log
		/// an error when no receiver is found.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (var component in components.ToArray())
			{
				component.Send(methodName, value);
			}
		}

		private static void Enable(Component component)
		{
			if (!component.awake)
			{
				component.awake = true;
				component.Send("Awake");
			}
			component.Send("OnEnable");
		}

		internal void RemoveComponent(Component component)
		{
			if (components.Remove(component) && component.awake)
			{
				if (activeSelf)
				{
					component.Send("OnDisable");
				}
				component.Send("OnDestroy");
			}
		}

		internal void DestroyObject()
		{
			if (!scene.Remove(this))
			{
				return;
			}
			Transform t = transform;
			t.SetParent(null);
			foreach (var component in components.ToArray())
			{
				RemoveComponent(component);
			}
			while (t.childCount > 0)
			{
				t.GetChild(0).gameObject.DestroyObject();
			}
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
	}

	public class Shader : Object
	{
	}

	public class AssetBundle : Object
	{
		private ZipArchive archive;

		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path))
			{
				Debug.LogError($"Unable to open archive file: {path}");
				return null;
			}
			return new AssetBundle { name = Path.GetFileName(path), archive = ZipFile.OpenRead(path) };
		}

		/// <summary>
		/// Every asset comes back as a TextAsset of the entry's raw bytes, so any other T gets
		/// null; Unity deserializes the asset's real type.
		/// </summary>
		public T LoadAsset<T>(string name) where T : Object
		{
			var entry = archive.Entries.FirstOrDefault(e => e.Name == name || Path.GetFileNameWithoutExtension(e.Name) == name);
			if (entry == null)
			{
				return null;
			}
			using var stream = entry.Open();
			var bytes = new MemoryStream();
			stream.CopyTo(bytes);
			return new TextAsset { name = name, bytes = bytes.ToArray() } as T;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			archive.Dispose();
		}

		public void UnloadAsync(bool unloadAllLoadedObjects)
		{
			archive.Dispose();
		}
	}

	public enum LogType
	{
		Error,
		Log,
	}

	public static class Debug
	{
		/// <summary>
		/// Settable here; in Unity it is read-only.
		/// </summary>
		public static bool isDebugBuild { get; set; }

		public static void Log(object message)
		{
			Application.Log(message, LogType.Log, Console.Out);
		}

		public static void LogError(object message)
		{
			Application.Log(message, LogType.Error, Console.Error);
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		public static string persistentDataPath { get; set; }

		public static string streamingAssetsPath { get; set; }

		public static string version { get; set; }

		internal static void Log(object message, LogType type, TextWriter writer)
		{
			writer.WriteLine(message);
			logMessageReceived?.Invoke(message?.ToString(), "", type);
		}
	}

	public static class Player
	{
		public static void RunFrame()
		{
			foreach (var component in Object.FindObjectsOfType<Component>().Where(c => !c.started))
			{
				component.started = true;
				component.Send("Start");
			}
			foreach (string message in new[] { "Update", "LateUpdate", "OnGUI" })
			{
				foreach (var component in Object.FindObjectsOfType<Component>().Where(c => c.started))
				{
					component.Send(message);
				}
			}
		}
	}
}
