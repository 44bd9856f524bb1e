// Stand-in for the engine's rendering components and assets (UnityEngine): Renderer, MeshRenderer,
// MeshFilter, Mesh, Material and Light, written for this game's build. Nothing is drawn; the state is
// kept for the game and for Renderer.bounds.
using System;

namespace UnityEngine
{
	public enum LightShadows
	{
		None,
		Soft
	}

	public class Material : Object
	{
	}

	public class Renderer : Component
	{
		Material[] slots = new Material[0];

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;

		public Material material
		{
			get { return slots.Length > 0 ? slots[0] : null; }
			set
			{
				if (slots.Length == 0)
					slots = new Material[1];
				slots[0] = value;
			}
		}

		// A copy of the slots: changing an element of it changes nothing.
		public Material[] materials
		{
			get { return (Material[])slots.Clone(); }
			set { slots = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		// World-space box around the MeshFilter mesh's bounds under the object's pose.
		public Bounds bounds
		{
			get
			{
				MeshFilter f = (MeshFilter)GetComponent(typeof(MeshFilter));
				if (f == null || f.mesh == null)
					return new Bounds(transform.position, Vector3.zero);
				Vector3 min = f.mesh.bounds.min, max = f.mesh.bounds.max;
				Bounds b = new Bounds(transform.TransformPoint(min), Vector3.zero);
				for (int i = 1; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z)));
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		int[] tris = new int[0];
		internal Vector3[] normals = new Vector3[0];

		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); } }

		public Bounds bounds
		{
			get
			{
				if (verts.Length == 0)
					return default(Bounds);
				Bounds b = new Bounds(verts[0], Vector3.zero);
				foreach (Vector3 v in verts)
					b.Encapsulate(v);
				return b;
			}
		}

		// Each vertex gets the normalized sum of its triangles' face normals (area weighted).
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[verts.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				int a = tris[i], b = tris[i + 1], c = tris[i + 2];
				Vector3 face = Vector3.Cross(verts[b] - verts[a], verts[c] - verts[a]);
				n[a] += face;
				n[b] += face;
				n[c] += face;
			}
			for (int i = 0; i < n.Length; i++)
				n[i] = n[i].normalized;
			normals = n;
		}
	}

	public class Light : Behaviour
	{
		public LightShadows shadows { get; set; }
	}
}
