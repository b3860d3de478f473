// Stands in for the Unity engine, which cannot be had here: its value types, assets, Resources,
// PlayerPrefs, logging and scene loading. Only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z); }
	}

	public struct Matrix4x4
	{
		public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

		// Rotation, scale and translation of a point; the projective row is left out.
		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(m00 * p.x + m01 * p.y + m02 * p.z + m03,
				m10 * p.x + m11 * p.y + m12 * p.z + m13,
				m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public static class Mathf
	{
		public static int Max(int a, int b) { return Math.Max(a, b); }
	}

	public static class Time
	{
		// Seconds since the last frame, as the host's Engine.RunFrame gives it.
		public static float deltaTime { get; internal set; }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		// The upper bound is excluded.
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum SystemLanguage
	{
		English, ChineseSimplified, ChineseTraditional, French, German, Italian, Japanese, Korean,
		Portuguese, Russian, Spanish, Unknown
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public class Font : Object { }

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class MeshRenderer : Component
	{
		public Material material = new Material();
	}

	public class Collider : Component { }

	public class TextMesh : Component
	{
		public string text;
	}

	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// An asset the host registered under the path, else the file of that name in the Resources
		// folder beside the build: a .mat file gives a Material with the colour it holds, any other a
		// TextAsset. null where there is none.
		public static Object Load(string path)
		{
			if (Engine.assets.TryGetValue(path, out Object asset) || loaded.TryGetValue(path, out asset)) return asset;
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			string text = File.ReadAllText(file);
			if (file.EndsWith(".mat"))
			{
				float[] c = Regex.Matches(text, @"-?[\d.]+").Select(m => float.Parse(m.Value, CultureInfo.InvariantCulture)).ToArray();
				asset = new Material { color = new Color(c[0], c[1], c[2], c[3]) };
			}
			else asset = new TextAsset(text);
			asset.name = Path.GetFileName(path);
			return loaded[path] = asset;
		}

		public static Object Load(string path, Type type)
		{
			Object asset = Load(path);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		// Scene objects, inactive ones too.
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			return Engine.objects.SelectMany(g => g.components).OfType<T>().ToArray();
		}

		// Frees the assets read from files; the next Load reads them again.
		public static void UnloadUnusedAssets() { loaded.Clear(); }
	}

	// Saved to a file beside the build, so that a later run reads what an earlier one saved.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> prefs;
		static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		static Dictionary<string, int> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, int>();
					if (File.Exists(file))
					{
						foreach (string[] p in File.ReadAllLines(file).Select(l => l.Split('\t'))) prefs[p[0]] = int.Parse(p[1]);
					}
				}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue) { return Prefs.TryGetValue(key, out int value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void Save() { File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t" + p.Value)); }

		public static void DeleteAll()
		{
			Prefs.Clear();
			Save();
		}
	}

	public class AsyncOperation
	{
		internal SceneManagement.Scene scene;

		public float progress { get; private set; }
		public bool isDone { get; private set; }
		public bool allowSceneActivation { get; set; } = true;

		// Loads over frames; progress stops at 0.9 until activation is allowed.
		internal void Advance()
		{
			if (progress < 0.9f) progress = Math.Min(progress + 0.3f, 0.9f);
			else if (allowSceneActivation)
			{
				Engine.loads.Remove(this);
				Engine.ActivateScene(scene);
				progress = 1;
				isDone = true;
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public Scene(int buildIndex, string name) { this.buildIndex = buildIndex; this.name = name; }

		// -1 for a scene loaded by name, whose index the stand-in does not know.
		public int buildIndex { get; }
		public string name { get; }
	}

	public static class SceneManager
	{
		internal static Scene activeScene;

		public static Scene GetActiveScene() { return activeScene; }

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Load(new Scene(sceneBuildIndex, null)); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Load(new Scene(-1, sceneName)); }

		static AsyncOperation Load(Scene scene)
		{
			AsyncOperation load = new AsyncOperation { scene = scene };
			Engine.loads.Add(load);
			return load;
		}
	}
}
