/*
 * Stand-in for the Unity engine's built-in components and assets (Unity 4 names): sprites,
 * renderers, text, colliders, audio, GUI textures, the camera and text assets. Nothing is
 * drawn or heard: AudioSource prints a line when it plays or stops.
 */
using System;
using System.Linq;

namespace UnityEngine {
	/// <summary>An image asset; a blank placeholder is 1 x 1 world units.</summary>
	public class Sprite : Object {
		public Bounds bounds = new Bounds { size = new Vector3(1, 1, 0) };

		public Sprite(string name) {
			this.name = name;
		}
	}

	public class TextAsset : Object {
		public string text;

		public TextAsset(string text) {
			this.text = text;
		}
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}

	public class Collider2D : Behaviour {
	}

	public class BoxCollider2D : Collider2D {
	}

	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
			Console.WriteLine("[audio] " + gameObject.name + " plays");
		}

		public void Stop() {
			isPlaying = false;
			Console.WriteLine("[audio] " + gameObject.name + " stops");
		}
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
		public Color color = Color.white;
	}

	/// <summary>An orthographic camera looking down the z axis.</summary>
	public class Camera : Behaviour {
		public float orthographicSize = 5;

		/// <summary>The first camera on an active object tagged MainCamera.</summary>
		public static Camera main {
			get {
				return PlayerLoop.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
			}
		}

		float UnitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z);
		}
	}
}
