// Stand-in for UnityEngine's rendering side (renderers, materials, sprites, cameras, canvas, particles): values kept, nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		const string MainTex = "_MainTex";
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		internal Material()
		{
		}

		internal Material(Material source)
		{
			name = source.name;
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset(MainTex); }
			set { SetTextureOffset(MainTex, value); }
		}

		Vector2 GetTextureOffset(string name)
		{
			Vector2 v;
			return offsets.TryGetValue(name, out v) ? v : new Vector2(0f, 0f);
		}

		public void SetTextureOffset(string name, Vector2 value)
		{
			offsets[name] = value;
		}

		public void SetTextureScale(string name, Vector2 value)
		{
			scales[name] = value;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		Material shared;
		int instancedFor;

		public Material material
		{
			get
			{
				if (shared == null || instancedFor != GetInstanceID())
				{
					shared = shared == null ? new Material() : new Material(shared);
					shared.name += " (Instance)";
					instancedFor = GetInstanceID();
				}
				return shared;
			}
		}
	}

	public class TrailRenderer : Renderer
	{
	}

	public class Sprite : Object
	{
	}

	public class Canvas : Behaviour
	{
		public bool overrideSorting;
		public int sortingOrder;
	}

	public class Camera : Behaviour
	{
		const float NearClip = 0.3f;

		public float fieldOfView = 60f;
		public int cullingMask = -1;
		public bool orthographic;
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
				{
					if (c.enabled && c.CompareTag("MainCamera"))
					{
						return c;
					}
				}
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get { return Array.FindAll(Object.FindObjectsOfType<Camera>(), c => c.enabled); }
		}

		float Aspect
		{
			get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
		}

		float HalfHeightAt(float depth)
		{
			return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 d = position - t.position;
			float x = Vector3.Dot(d, t.rotation * Vector3.right);
			float y = Vector3.Dot(d, t.up);
			float z = Vector3.Dot(d, t.forward);
			float halfH = HalfHeightAt(z);
			float halfW = halfH * Aspect;
			float nx = halfW != 0f ? x / halfW : 0f;
			float ny = halfH != 0f ? y / halfH : 0f;
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Transform t = transform;
			float halfH = HalfHeightAt(position.z);
			float halfW = halfH * Aspect;
			float x = (position.x / Screen.width * 2f - 1f) * halfW;
			float y = (position.y / Screen.height * 2f - 1f) * halfH;
			return t.position + t.rotation * Vector3.right * x + t.up * y + t.forward * position.z;
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Transform t = transform;
			if (orthographic)
			{
				Vector3 p = ScreenToWorldPoint(new Vector3(position.x, position.y, NearClip));
				return new Ray(p, t.forward);
			}
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, NearClip));
			return new Ray(near, near - t.position);
		}
	}

	public class ParticleSystem : Component
	{
		/// <summary>
		/// These settings are only stored and no particle is ever emitted or moved, unlike Unity,
		/// which spawns particles from them.
		/// </summary>
		public float startSpeed = 5f;
		public float startSize = 1f;
		public float gravityModifier;
		public bool loop = true;
		public float duration = 5f;
		public float startLifetime = 5f;
		public bool playOnAwake = true;
		bool playing;
		bool paused;
		float elapsedBase;
		float playClock;

		protected internal override void OnEnabled()
		{
			playing = false;
			paused = false;
			elapsedBase = 0f;
			if (playOnAwake)
			{
				Begin();
			}
		}

		float Elapsed()
		{
			return elapsedBase + (playing ? Time.time - playClock : 0f);
		}

		/// <summary>
		/// Liveness here is only a timer. A looping system stays alive while playing or paused, and
		/// a one-shot one until duration plus startLifetime has run (5 + 5 = 10 s by default).
		/// Unity instead checks for live particles or ongoing emission.
		/// </summary>
		bool AliveSelf()
		{
			return (playing || paused) && (loop || Elapsed() < duration + startLifetime);
		}

		void Begin()
		{
			if (!AliveSelf())
			{
				elapsedBase = 0f;
			}
			else if (playing)
			{
				return;
			}
			playing = true;
			paused = false;
			playClock = Time.time;
		}

		List<ParticleSystem> Family(bool withChildren)
		{
			List<ParticleSystem> all = new List<ParticleSystem> { this };
			if (withChildren)
			{
				foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
				{
					if (ps != this)
					{
						all.Add(ps);
					}
				}
			}
			return all;
		}

		public bool isPlaying
		{
			get { return playing && AliveSelf(); }
		}

		public void Play()
		{
			foreach (ParticleSystem ps in Family(true))
			{
				ps.Begin();
			}
		}

		public void Simulate(float t, bool withChildren, bool restart)
		{
			foreach (ParticleSystem ps in Family(withChildren))
			{
				float elapsed = restart ? 0f : ps.Elapsed();
				ps.elapsedBase = elapsed + t;
				ps.playing = false;
				ps.paused = true;
			}
		}

		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem ps in Family(withChildren))
			{
				if (ps.AliveSelf())
				{
					return true;
				}
			}
			return false;
		}
	}
}
