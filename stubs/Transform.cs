// Stand-in for the Unity engine's transforms, vectors, colours, camera, screen, input and random
// numbers, with the members the game's scripts and its host call. Positions have no rotation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal readonly List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public int childCount => children.Count;

		public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

		/// <summary>
		/// World position: the parent's world position plus the parent's world scale times the local
		/// position.
		/// </summary>
		public Vector3 position {
			get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
			set => localPosition = parent == null ? value : Vector3.Divide(value - parent.position, parent.lossyScale);
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public int GetSiblingIndex() {
			return parent == null ? Engine.roots.IndexOf(gameObject) : parent.children.IndexOf(this);
		}

		public void SetParent(Transform p) {
			SetParent(p, true);
		}

		/// <summary>
		/// Keeps the world position and scale when worldPositionStays, else the local values.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays) {
			var world = position;
			var scale = lossyScale;
			if (parent != null) {
				parent.children.Remove(this);
			} else {
				Engine.roots.Remove(gameObject);
			}
			parent = p;
			if (p != null) {
				p.children.Add(this);
			} else {
				Engine.roots.Add(gameObject);
			}
			if (worldPositionStays) {
				position = world;
				localScale = p == null ? scale : Vector3.Divide(scale, p.lossyScale);
			}
			gameObject.Refresh();
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;

		public Vector2 anchoredPosition {
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}

		/// <summary>
		/// The rectangle is always centred on the transform, as if the pivot were fixed at (0.5,
		/// 0.5); Unity places it by the RectTransform's pivot.
		/// </summary>
		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);

		public Vector3(float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		internal static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		/// <summary>
		/// Exact comparison of each component, unlike Unity, whose == also counts vectors within a
		/// tiny distance of each other as equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
		public override bool Equals(object o) => o is Vector3 v && this == v;
		public override int GetHashCode() => (x, y, z).GetHashCode();
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Vector2 {
		public float x, y;
		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 one => new Vector2(1, 1);
		public static Vector2 up => new Vector2(0, 1);

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
		public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
		public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
		public override bool Equals(object o) => o is Vector2 v && this == v;
		public override int GetHashCode() => (x, y).GetHashCode();
		public override string ToString() => $"({x:0.##}, {y:0.##})";
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
		public static bool operator !=(Color x, Color y) => !(x == y);
		public override bool Equals(object o) => o is Color c && this == c;
		public override int GetHashCode() => (r, g, b, a).GetHashCode();
	}

	public static class Mathf {
		public static float Round(float f) => (float) System.Math.Round(f, System.MidpointRounding.ToEven);
		public static float Max(float a, float b) => a > b ? a : b;
		public static int CeilToInt(float f) => (int) System.Math.Ceiling(f);

		public static float MoveTowards(float current, float target, float maxDelta) {
			return System.Math.Abs(target - current) <= maxDelta ? target : current + System.Math.Sign(target - current) * maxDelta;
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static void InitState(int seed) {
			random = new System.Random(seed);
		}

		/// <summary>
		/// A whole number from min up to, not including, max.
		/// </summary>
		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class Screen {
		/// <summary>
		/// Fixed fields the host may set, unlike Unity, where width and height are read-only and
		/// give the real window size.
		/// </summary>
		public static int width = 1080;
		public static int height = 1920;
	}

	public static class Input {
		public static Vector3 mousePosition;
		internal static bool up;

		/// <summary>
		/// The host's release of the pointer; GetMouseButtonUp(0) is true for the rest of the frame.
		/// </summary>
		public static void ReleaseMouse() {
			up = true;
		}

		public static bool GetMouseButtonUp(int button) {
			// Any button but 0 gives false here, unlike Unity, which reports the release of each
			// mouse button.
			return button == 0 && up;
		}
	}

	/// <summary>
	/// An orthographic camera over Screen.width x Screen.height pixels.
	/// </summary>
	public class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main {
			get {
				// Gives the first camera found, tagged or not, unlike Unity, which gives the first
				// enabled camera tagged MainCamera.
				var all = FindObjectsOfType<Camera>();
				return all.Length > 0 ? all[0] : null;
			}
		}

		float UnitsPerPixel => 2 * orthographicSize / Screen.height;

		public Vector3 WorldToScreenPoint(Vector3 world) {
			var d = (world - transform.position) / UnitsPerPixel;
			return new Vector3(d.x + Screen.width / 2f, d.y + Screen.height / 2f, world.z - transform.position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen) {
			var d = new Vector3(screen.x - Screen.width / 2f, screen.y - Screen.height / 2f) * UnitsPerPixel;
			return transform.position + d + new Vector3(0, 0, screen.z);
		}
	}
}
