// Stand-in for the Unity engine: rendering parts (Renderer, Material, Shader, Texture, Mesh, MeshFilter, TextMesh, Animation, ParticleSystem, GUIStyle). Nothing is drawn; the state is kept.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] m_Materials = new Material[0];
		[NonSerialized] bool m_Owned;

		public Material sharedMaterial
		{
			get => m_Materials.Length > 0 ? m_Materials[0] : null;
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}
		public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set => m_Materials = (Material[])(value ?? new Material[0]).Clone(); }

		/// <summary>This renderer's own copy of its material, made on first use (a blank one when it has none).</summary>
		public Material material
		{
			get
			{
				if (!m_Owned || sharedMaterial == null)
				{
					sharedMaterial = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial);
					m_Owned = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; m_Owned = true; }
		}
		public Material[] materials
		{
			get
			{
				if (!m_Owned) { m_Materials = m_Materials.Select(m => m == null ? null : new Material(m)).ToArray(); m_Owned = true; }
				return (Material[])m_Materials.Clone();
			}
			set { sharedMaterials = value; m_Owned = true; }
		}
		public bool isVisible => enabled && gameObject.activeInHierarchy;

		/// <summary>World bounds of the mesh (or the estimated text block of a TextMesh).</summary>
		public Bounds bounds
		{
			get
			{
				Mesh mesh = GetComponent<MeshFilter>()?.sharedMesh;
				TextMesh text = GetComponent<TextMesh>();
				Bounds local = mesh != null ? mesh.bounds : text != null ? text.LocalBounds() : new Bounds(Vector3.zero, Vector3.zero);
				return local.ToWorld(transform);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			if (!s_Shaders.TryGetValue(name, out Shader s)) s_Shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Shader shader;
		public Vector2 mainTextureScale = Vector2.one;

		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? "Default-Material"; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			mainTextureScale = source.mainTextureScale;
			foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value;
		}
		internal override Object CloneAsset() => new Material(this) { name = name + "(Clone)" };

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public bool HasProperty(string propertyName) => propertyName == "_Color" || propertyName == "_MainTex" || m_Props.ContainsKey(propertyName);
		public void SetColor(string propertyName, Color color) => m_Props[propertyName] = color;
		public Color GetColor(string propertyName) => m_Props.TryGetValue(propertyName, out object v) && v is Color c ? c : Color.white;
		public void SetFloat(string propertyName, float value) => m_Props[propertyName] = value;
		public float GetFloat(string propertyName) => m_Props.TryGetValue(propertyName, out object v) && v is float f ? f : 0f;
		public void SetTexture(string propertyName, Texture texture) => m_Props[propertyName] = texture;
		public Texture GetTexture(string propertyName) => m_Props.TryGetValue(propertyName, out object v) ? v as Texture : null;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; } = 1;
		public virtual int height { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0], m_Uv2 = new Vector2[0];
		Color[] m_Colors = new Color[0];
		int[] m_Triangles = new int[0];
		public Bounds bounds;

		internal override Object CloneAsset() => new Mesh
		{
			name = name + "(Clone)", m_Vertices = m_Vertices, m_Normals = m_Normals, m_Uv = m_Uv, m_Uv2 = m_Uv2, m_Colors = m_Colors, m_Triangles = m_Triangles, bounds = bounds
		};

		/// <summary>Like the engine, each get returns a copy and each set stores one.</summary>
		public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set { m_Vertices = (Vector3[])value.Clone(); RecalculateBounds(); } }
		public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = (Vector3[])value.Clone(); }
		public Vector2[] uv { get => (Vector2[])m_Uv.Clone(); set => m_Uv = (Vector2[])value.Clone(); }
		public Vector2[] uv1 { get => uv2; set => uv2 = value; }
		public Vector2[] uv2 { get => (Vector2[])m_Uv2.Clone(); set => m_Uv2 = (Vector2[])value.Clone(); }
		public Color[] colors { get => (Color[])m_Colors.Clone(); set => m_Colors = (Color[])value.Clone(); }
		public int[] triangles { get => (int[])m_Triangles.Clone(); set => m_Triangles = (int[])value.Clone(); }

		public void RecalculateBounds()
		{
			bounds = new Bounds(m_Vertices.Length > 0 ? m_Vertices[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 v in m_Vertices) bounds.Encapsulate(v);
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		[NonSerialized] bool m_Owned;

		/// <summary>This filter's own copy of its mesh, made on first use.</summary>
		public Mesh mesh
		{
			get
			{
				if (!m_Owned || sharedMesh == null)
				{
					sharedMesh = sharedMesh == null ? new Mesh() : (Mesh)sharedMesh.CloneAsset();
					m_Owned = true;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; m_Owned = true; }
		}
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public float characterSize = 1f;
		public int fontSize;
		public float lineSpacing = 1f;
		public float offsetZ;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public TextAlignment alignment = TextAlignment.Left;
		public bool richText = true;

		/// <summary>An estimate of the text block (half a line height per character), placed by the anchor.</summary>
		internal Bounds LocalBounds()
		{
			string[] lines = (text ?? "").Split('\n');
			float lineHeight = (fontSize > 0 ? fontSize : 13) * characterSize * 0.1f;
			var size = new Vector3(lines.Max(l => l.Length) * lineHeight * 0.5f, lines.Length * lineHeight * lineSpacing, 0f);
			int a = (int)anchor;
			var c = new Vector3((1 - a % 3) * size.x / 2, (a / 3 - 1) * size.y / 2, 0f);
			return new Bounds(c, size);
		}
	}

	public class Animation : Behaviour
	{
		public bool playAutomatically = true;
		[NonSerialized] float m_Started = float.NegativeInfinity;

		/// <summary>There are no clips here: a play lasts one second of game time.</summary>
		public bool isPlaying => Time.time - m_Started < 1f;
		public bool Play() { m_Started = Time.time; return true; }
		public void Stop() => m_Started = float.NegativeInfinity;
		public void Rewind() { if (isPlaying) m_Started = Time.time; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool playOnAwake = true;
		[NonSerialized] bool m_Playing;

		internal override void EngineAwake() { if (playOnAwake) Play(); }
		public bool isPlaying => m_Playing;
		public void Play() => m_Playing = true;
		public void Stop() => m_Playing = false;
	}

	[Serializable]
	public class GUIStyle
	{
		public int fontSize;
		public bool wordWrap;
		public TextAnchor alignment;
	}
}
