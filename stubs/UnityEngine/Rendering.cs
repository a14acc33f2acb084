// Stand-in for the Unity engine: rendering parts (Renderer, Material, Texture, Mesh, MeshFilter, TextMesh, Animation, ParticleSystem, GUIStyle). Nothing is drawn; the state is kept.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_Material;
		[NonSerialized] bool m_Owned;

		/// <summary>This renderer's own copy of its material, made on first use (a blank one when it has none).</summary>
		public Material material
		{
			get
			{
				if (!m_Owned)
				{
					m_Material = m_Material == null ? new Material() : new Material(m_Material);
					m_Owned = true;
				}
				return m_Material;
			}
		}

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

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Vector2 mainTextureScale = new Vector2(1, 1);

		internal Material() { name = "Default-Material"; }
		public Material(Material source)
		{
			name = source.name;
			mainTextureScale = source.mainTextureScale;
			foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value;
		}

		public Color color { get => m_Props.TryGetValue("_Color", out object v) && v is Color c ? c : Color.white; set => m_Props["_Color"] = value; }
		public void SetFloat(string propertyName, float value) => m_Props[propertyName] = value;
		public float GetFloat(string propertyName) => m_Props.TryGetValue(propertyName, out object v) && v is float f ? f : 0f;
		public void SetTexture(string propertyName, Texture texture) => m_Props[propertyName] = texture;
	}

	public class Texture : Object { }

	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
		Vector2[] m_Uv1 = new Vector2[0];
		public Bounds bounds;

		internal Mesh Copy() => new Mesh { name = name + "(Clone)", m_Vertices = m_Vertices, m_Normals = m_Normals, m_Uv1 = m_Uv1, bounds = bounds };

		/// <summary>Like the engine, each get returns a copy and each set stores one; setting the vertices recalculates the bounds.</summary>
		public Vector3[] vertices
		{
			get => (Vector3[])m_Vertices.Clone();
			set
			{
				m_Vertices = (Vector3[])value.Clone();
				bounds = new Bounds(m_Vertices.Length > 0 ? m_Vertices[0] : Vector3.zero, Vector3.zero);
				foreach (Vector3 v in m_Vertices) bounds.Encapsulate(v);
			}
		}
		public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = (Vector3[])value.Clone(); }
		public Vector2[] uv1 { get => (Vector2[])m_Uv1.Clone(); set => m_Uv1 = (Vector2[])value.Clone(); }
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
					sharedMesh = sharedMesh == null ? new Mesh() : sharedMesh.Copy();
					m_Owned = true;
				}
				return sharedMesh;
			}
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public float characterSize = 1f;

		/// <summary>An estimate of the text block (a line 1.3 characterSize high, half a line wide per character), below and right of its pivot (the upper-left anchor).</summary>
		internal Bounds LocalBounds()
		{
			string[] lines = (text ?? "").Split('\n');
			float lineHeight = 1.3f * characterSize;
			var size = new Vector3(lines.Max(l => l.Length) * lineHeight * 0.5f, lines.Length * lineHeight, 0f);
			return new Bounds(new Vector3(size.x / 2, -size.y / 2, 0f), size);
		}
	}

	/// <summary>There are no clips here: nothing plays.</summary>
	public class Animation : Behaviour
	{
		public bool Play() => false;
		public void Rewind() { }
	}

	/// <summary>Nothing is drawn: only whether it emits is kept.</summary>
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public void Play() { }
	}

	[Serializable]
	public class GUIStyle { }
}
