// Stands in for the Unity engine's built-in components and assets (renderers, colliders, camera, physics,
// text, materials, audio, animation): a plain stand-in with only what the game's scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force,
		Acceleration,
		Impulse,
		VelocityChange
	}

	public class Renderer : Component
	{
		Material own;
		public bool enabled = true;
		internal bool visible;

		public Material material
		{
			get { return own ?? (own = new Material()); }
			set { own = value; }
		}

		// A box at the transform's position, sized by its lossyScale.
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class MeshCollider : Collider
	{
	}

	public class Collision
	{
		public Collider collider;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Transform transform;
		public Collider collider;
	}

	public static class Physics
	{
		// The nearest enabled collider of an active object whose box holds the ray's x, y.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (GameObject go in Player.Objects)
			{
				Collider c = go.GetComponent<Collider>();
				if (c == null || !c.enabled || !go.activeInHierarchy)
				{
					continue;
				}
				Vector3 p = go.transform.position;
				Vector3 s = go.transform.lossyScale;
				float dz = p.z - ray.origin.z;
				if (Mathf.Abs(ray.origin.x - p.x) * 2f <= Mathf.Abs(s.x) && Mathf.Abs(ray.origin.y - p.y) * 2f <= Mathf.Abs(s.y) && s.x != 0f && s.y != 0f && dz >= 0f && dz <= distance && dz < best)
				{
					best = dz;
					hit.transform = go.transform;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}
	}

	// An orthographic camera: orthographicSize is half the screen's height in world units.
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		float PixelsPerUnit { get { return Screen.height / (2f * orthographicSize); } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Ray(new Vector3((p.x - Screen.width / 2f) / PixelsPerUnit + c.x, (p.y - Screen.height / 2f) / PixelsPerUnit + c.y, c.z), Vector3.forward);
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Material : Object
	{
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Color color = Color.white;

		public Material()
		{
		}

		public Material(Material source)
		{
			color = source.color;
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }

		/// <summary>
		/// Only _Color is stored; a colour set under any other property name is dropped, unlike
		/// Unity, which keeps it on the material.
		/// </summary>
		public void SetColor(string propertyName, Color value)
		{
			if (propertyName == "_Color")
			{
				color = value;
			}
		}
	}

	public class Font : Object
	{
		public Material material;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public float characterSize = 1f;
		public float lineSpacing = 1f;
		public Font font;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool mute;
		public bool isPlaying;

		/// <summary>
		/// isPlaying stays true until Stop, even for a clip that is not looping, unlike Unity,
		/// where it turns false when the clip ends.
		/// </summary>
		public void Play()
		{
			isPlaying = true;
			if (!mute && clip != null)
			{
				Debug.Log("[Audio] " + clip.name);
			}
		}

		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { bools[name] = value; }

		public bool GetBool(string name)
		{
			bool value;
			return bools.TryGetValue(name, out value) && value;
		}
	}

	public class Animation : Behaviour
	{
		public bool isPlaying;

		public bool Play() { return Play(string.Empty); }

		public bool Play(string animation)
		{
			isPlaying = true;
			return true;
		}

		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play() { isPlaying = true; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;

		// Force mode: the velocity grows by force / mass over the frame's time.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity = velocity + force / mass * Time.deltaTime;
		}
	}
}
