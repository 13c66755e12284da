// Stand-in for the Unity engine's renderers, sprites, sound, saved preferences, application, web
// requests and Android bridge. Nothing is drawn; the sound device, the browser and the Android host
// are not here, so what they would do is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine {
	public class Sprite : Object {
		public Texture2D texture;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
			return new Sprite { texture = texture, name = "texture" };
		}
	}

	public class Texture2D : Object {
		public int width, height;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class Renderer : Component {
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);
	}

	public class TrailRenderer : Renderer {
	}

	public class ParticleSystem : Component {
		public float duration = 1;
		public float startLifetime = 1;
	}

	public class AudioClip : Object {
	}

	/// <summary>
	/// Prints what it plays in place of the sound device.
	/// </summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;

		public void Play() {
			Debug.Log("music: " + clip?.name + (loop ? " (loop)" : ""));
		}

		public void PlayOneShot(AudioClip sound) {
			Debug.Log("sound: " + sound?.name);
		}
	}

	/// <summary>
	/// Integers kept by key; Save writes them to the file at path, which the next start reads. The
	/// path comes from the PLAYER_PREFS environment variable, else PlayerPrefs.prefs.
	/// </summary>
	public static class PlayerPrefs {
		static string file;
		static Dictionary<string, int> values;

		public static string path {
			get => file ??= Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "PlayerPrefs.prefs";
			set {
				file = value;
				values = null;
			}
		}

		static Dictionary<string, int> Values => values ??= File.Exists(path)
			? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key) {
			return Values.TryGetValue(key, out var v) ? v : 0;
		}

		public static void SetInt(string key, int value) {
			Values[key] = value;
		}

		public static bool HasKey(string key) {
			return Values.ContainsKey(key);
		}

		public static void Save() {
			File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Application {
		/// <summary>
		/// There is no browser or store here: the URL is printed.
		/// </summary>
		public static void OpenURL(string url) {
			Debug.Log("open URL: " + url);
		}
	}

	/// <summary>
	/// Fetches its URL at once; error is null on success.
	/// </summary>
	public class WWW {
		readonly byte[] bytes = new byte[0];
		public string error;

		public WWW(string url) {
			try {
				using var client = new HttpClient();
				bytes = client.GetByteArrayAsync(url).GetAwaiter().GetResult();
			} catch (Exception e) {
				error = e.Message;
			}
		}

		public string text => System.Text.Encoding.UTF8.GetString(bytes);

		/// <summary>
		/// Gives the texture the width and height of a PNG image.
		/// </summary>
		public void LoadImageIntoTexture(Texture2D texture) {
			if (bytes.Length >= 24) {
				texture.width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
				texture.height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
			}
		}
	}

	/// <summary>
	/// Stands in for a Java object of the Android host: each call is printed with its arguments.
	/// </summary>
	public class AndroidJavaObject : IDisposable {
		protected readonly string className;

		internal AndroidJavaObject(string className, bool quiet) {
			this.className = className;
		}

		public AndroidJavaObject(string className, params object[] args) : this(className, false) {
			Print("new " + className, args);
		}

		static void Print(string call, object[] args) {
			Debug.Log("android: " + call + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject o ? o.className : a)) + ")");
		}

		/// <summary>
		/// A string field gives its own name; an object field a Java object standing for it.
		/// </summary>
		public T GetStatic<T>(string field) {
			object value = typeof(T) == typeof(string) ? className + "." + field : new AndroidJavaObject(className + "." + field, true);
			return (T) value;
		}

		public void Call(string method, params object[] args) {
			Print(className + "." + method, args);
		}

		public T Call<T>(string method, params object[] args) {
			Call(method, args);
			return (T) (object) new AndroidJavaObject(className + "." + method + "()", true);
		}

		public T CallStatic<T>(string method, params object[] args) {
			return Call<T>(method, args);
		}

		public void Dispose() {
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className, true) {
		}
	}
}
