// Part of the engine stand-in: what draws or sounds holds its state instead (no rendering, no audio,
// no particle simulation), so a run can read what happened.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	/// <summary>
	/// Nothing is drawn, played or simulated. Audio and particle systems only switch isPlaying,
	/// particles change only through SetParticles, and Animator records its calls in a list instead
	/// of running states.
	/// </summary>
	public class Shader : Object
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		internal Renderer owner;

		public Color color = Color.white;
		public Texture mainTexture;

		public Material() { }

		public Material(Material source)
		{
			color = source.color;
			mainTexture = source.mainTexture;
			floats = new Dictionary<string, float>(source.floats);
			name = source.name;
		}

		public void SetFloat(string name, float value) { floats[name] = value; }

		public float GetFloat(string name)
		{
			float value;
			return floats.TryGetValue(name, out value) ? value : 0;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;

		// Like the engine, the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (sharedMaterial == null || sharedMaterial.owner != this)
					sharedMaterial = new Material(sharedMaterial ?? new Material()) { owner = this };
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class LineRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];

		/// <summary>
		/// Empty in this stub; the mesh keeps no bounds to update.
		/// </summary>
		public void RecalculateBounds() { }
	}

	public sealed class MeshFilter : Component { }

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		byte[] data;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			data = new byte[width * height * 4];
		}

		public void LoadRawTextureData(IntPtr data, int size)
		{
			this.data = new byte[size];
			Marshal.Copy(data, this.data, 0, size);
		}

		/// <summary>
		/// Empty in this stub, unlike Unity, which uploads the pixel data to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public class RenderTexture : Texture { }

	public sealed class AudioClip : Object
	{
		public delegate void PCMReaderCallback(float[] data);
		public delegate void PCMSetPositionCallback(int position);
	}

	public sealed class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		// Every call the animator was given, as "SetTrigger:name", "SetBool:name=True", "Play:state".
		public readonly List<string> calls = new List<string>();

		public void SetTrigger(string name) { calls.Add("SetTrigger:" + name); }

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
			calls.Add("SetBool:" + name + "=" + value);
		}

		public bool GetBool(string name)
		{
			bool value;
			return bools.TryGetValue(name, out value) && value;
		}

		public void Play(string stateName) { calls.Add("Play:" + stateName); }
	}

	public sealed class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public float size;
		}

		// Writes go straight through to the system, as the engine's modules do.
		public struct ShapeModule
		{
			internal ParticleSystem system;

			public bool enabled { get { return system.shapeEnabled; } set { system.shapeEnabled = value; } }
			public Vector3 box { get { return system.shapeBox; } set { system.shapeBox = value; } }
			public float radius { get { return system.shapeRadius; } set { system.shapeRadius = value; } }
		}

		Particle[] particles = new Particle[0];
		internal bool shapeEnabled = true;
		internal Vector3 shapeBox = Vector3.one;
		internal float shapeRadius = 1;

		public float startSize = 1;
		public float startSpeed = 5;
		public int maxParticles = 1000;
		public bool isPlaying { get; private set; }
		public ShapeModule shape { get { return new ShapeModule { system = this }; } }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		/// <summary>
		/// No particles are ever emitted here, so this returns only what SetParticles stored, and
		/// nothing after Play alone.
		/// </summary>
		public int GetParticles(Particle[] buffer)
		{
			int count = Math.Min(buffer.Length, particles.Length);
			Array.Copy(particles, buffer, count);
			return count;
		}

		public void SetParticles(Particle[] buffer, int size)
		{
			particles = new Particle[size];
			Array.Copy(buffer, particles, size);
		}
	}

	public enum LightType { Spot, Directional, Point, Area }

	public sealed class Light : Behaviour
	{
		public LightType type = LightType.Point;
	}
}
