// Stand-in for the Unity engine (UnityEngine): time, application paths, assets from Resources and
// bundles, materials, renderers, particles, the animator, layers, the keyboard, the log and JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Application
	{
		/// <summary>
		/// This is a fixed folder under the user profile that the host may set. Unity's
		/// persistentDataPath is read-only and is derived from the company and product names.
		/// </summary>
		public static string persistentDataPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Game");
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
		/// <summary>
		/// This copies every public field from a freshly read object, so fields missing from the
		/// JSON get that object's defaults. Unity leaves such fields untouched and also fills
		/// [SerializeField] private fields.
		/// </summary>
		public static void FromJsonOverwrite(string json, object target)
		{
			var read = JsonSerializer.Deserialize(json, target.GetType(), options);
			foreach (var f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				f.SetValue(target, f.GetValue(read));
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type); }
	}

	/// <summary>Assets are files of a folder; the last extension is dropped from their names.</summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>The same asset object for the same path, until the host unloads the scene.</summary>
		internal static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

		static Object Load(string path, Type type)
		{
			if (!loaded.TryGetValue((path, type), out var obj) || obj == null)
				loaded[(path, type)] = obj = LoadFile(Path.Combine(Application.dataPath, "Resources"), path, type);
			return obj;
		}

		internal static Object LoadFile(string folder, string path, Type type)
		{
			var dir = Path.GetDirectoryName(Path.Combine(folder, path));
			var asset = Path.GetFileName(path);
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == asset) : null;
			if (file == null)
				return null;
			if (type == typeof(Object))
				type = Path.GetExtension(file) == ".prefab" ? typeof(GameObject) : Path.GetExtension(file) == ".mat" ? typeof(Material) : Path.GetExtension(file) == ".mixer" ? typeof(Audio.AudioMixer) : typeof(TextAsset);
			Object obj;
			if (type == typeof(TextAsset))
				obj = new TextAsset { bytes = File.ReadAllBytes(file) };
			else if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				obj = ScriptableObject.CreateInstance(type);
				JsonUtility.FromJsonOverwrite(File.ReadAllText(file), obj);
			}
			else if (type == typeof(GameObject))
				obj = new GameObject(asset, false);
			else if (type == typeof(Material))
				obj = new Material(Shader.Find("Standard"));
			else
				obj = (Object)Activator.CreateInstance(type);
			obj.name = asset;
			return obj;
		}
	}

	/// <summary>A bundle is a folder of asset files.</summary>
	public class AssetBundle : Object
	{
		string folder;
		public static AssetBundle LoadFromFile(string path)
		{
			return Directory.Exists(path) ? new AssetBundle { folder = path, name = Path.GetFileName(path) } : null;
		}
		public T LoadAsset<T>(string name) where T : Object { return Resources.LoadFile(folder, name, typeof(T)) as T; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			if (!shaders.TryGetValue(name, out var shader))
				shaders[name] = shader = new Shader { name = name };
			return shader;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Shader shader { get; set; }
		public Material(Shader shader) { this.shader = shader; name = string.Empty; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			floats = new Dictionary<string, float>(source.floats);
		}
		/// <summary>
		/// This is true only for properties set through SetFloat. In Unity it is true for any
		/// property the shader declares.
		/// </summary>
		public bool HasProperty(string property) { return floats.ContainsKey(property); }
		public float GetFloat(string property) { return floats.TryGetValue(property, out var v) ? v : 0f; }
		public void SetFloat(string property, float value) { floats[property] = value; }
	}

	public class Renderer : Component
	{
		Material[] materials = new Material[0];
		public Material sharedMaterial
		{
			get { return materials.FirstOrDefault(); }
			set { materials = new[] { value }; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])materials.Clone(); }
			set { materials = (Material[])value.Clone(); }
		}
	}

	public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }

	public class ParticleSystem : Component
	{
		public ParticleSystemScalingMode scalingMode;
		public bool useUnscaledTime;
		public MainModule main { get { return new MainModule { system = this }; } }

		public struct MainModule
		{
			internal ParticleSystem system;
			public ParticleSystemScalingMode scalingMode { get { return system.scalingMode; } set { system.scalingMode = value; } }
			public bool useUnscaledTime { get { return system.useUnscaledTime; } set { system.useUnscaledTime = value; } }
		}
	}

	public class RenderTexture : Object { }
	public class Camera : Behaviour { }

	public class Animator : Behaviour
	{
		string state;
		public float speed = 1f;
		public void Play(string stateName) { state = stateName; }
		/// <summary>
		/// The layer and normalizedTime arguments are ignored, and the state changes at once. In
		/// Unity, GetCurrentAnimatorStateInfo reports the new state only after the next animator
		/// update.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state }; }
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) { return state == name; }
	}

	public static class LayerMask
	{
		/// <summary>The project's layer names, by index, as its settings give them.</summary>
		public static readonly string[] layers = new string[32];
		static LayerMask() { new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" }.CopyTo(layers, 0); }
		public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
	}

	public enum KeyCode
	{
		A, C, D, E, Q, S, V, W, X, Z, Alpha1, Alpha3, Return, Backspace, LeftShift, RightShift,
		UpArrow, DownArrow, LeftArrow, RightArrow,
	}

	public static class Input
	{
		/// <summary>The keys held on the keyboard now.</summary>
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		/// <summary>
		/// This stores any name and always returns true. Unity returns false for a name the mixer
		/// does not expose.
		/// </summary>
		public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
	}
}
