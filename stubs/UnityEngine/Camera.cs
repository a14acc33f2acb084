// Stand-in for the Unity engine: Camera (orthographic and perspective screen/world mapping) and the colliders used for hit tests.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.s_Objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy)
						foreach (Component c in go.m_Components)
							if (c is Camera cam && cam.enabled && !cam.m_Destroyed) return cam;
				return null;
			}
		}
		public float aspect => (float)Screen.width / Screen.height;

		/// <summary>Half the view's height in world units at the given distance in front of the camera.</summary>
		float HalfHeight(float distance) => orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float hh = HalfHeight(p.z), w2 = Screen.width / 2f, h2 = Screen.height / 2f;
			var local = new Vector3((p.x - w2) / w2 * hh * aspect, (p.y - h2) / h2 * hh, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float hh = HalfHeight(local.z), w2 = Screen.width / 2f, h2 = Screen.height / 2f;
			return new Vector3(w2 + local.x / (hh * aspect) * w2, h2 + local.y / hh * h2, local.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;

		/// <summary>World-space bounds; empty when the collider is disabled or its object inactive, as in the engine.</summary>
		public Bounds bounds => enabled && gameObject.activeInHierarchy ? LocalBounds().ToWorld(transform) : new Bounds(Vector3.zero, Vector3.zero);
		internal virtual Bounds LocalBounds() => new Bounds(Vector3.zero, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Bounds LocalBounds() => new Bounds(center, size);
	}

	internal static class BoundsExtensions
	{
		/// <summary>The axis-aligned world box around a local box's eight corners.</summary>
		internal static Bounds ToWorld(this Bounds local, Transform t)
		{
			var b = new Bounds(t.TransformPoint(local.center), Vector3.zero);
			Vector3 e = local.extents;
			for (int i = 0; i < 8; i++)
				b.Encapsulate(t.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
			return b;
		}
	}
}
