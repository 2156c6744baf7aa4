// Stand-in for the Unity engine: colliders and physics queries, the camera's orthographic
// projection, and render, audio and particle components kept as plain state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>
		/// A collider type without its own override has zero-size bounds at its position here,
		/// unlike Unity, whose bounds always cover the collider's shape.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public Vector3 ClosestPointOnBounds(Vector3 p) { return bounds.ClosestPoint(p); }

		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float t;
			Vector3 n;
			if (!Intersect(ray.origin, ray.direction, out t, out n) || t > maxDistance) return false;
			hit.distance = t;
			hit.point = ray.origin + ray.direction * t;
			hit.normal = n;
			hit.collider = this;
			return true;
		}

		// Distance along a unit direction to where the ray enters this collider, and the surface
		// normal there; a ray that starts inside does not hit.
		internal virtual bool Intersect(Vector3 origin, Vector3 dir, out float t, out Vector3 normal)
		{
			t = 0;
			normal = Vector3.zero;
			return false;
		}

		internal override void CopyTo(Component clone, Func<object, object> remap)
		{
			((Collider)clone).enabled = enabled;
			((Collider)clone).isTrigger = isTrigger;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center = Vector3.zero;

		public override Bounds bounds
		{
			get
			{
				Vector3 h = size * 0.5f;
				Bounds b = new Bounds(transform.TransformPoint(center - h), Vector3.zero);
				for (int i = 1; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z)));
				return b;
			}
		}

		internal override bool Intersect(Vector3 origin, Vector3 dir, out float t, out Vector3 normal)
		{
			t = 0;
			normal = Vector3.zero;
			Vector3 o = transform.InverseTransformPoint(origin) - center;
			Vector3 d = transform.InverseTransformPoint(origin + dir) - transform.InverseTransformPoint(origin);
			Vector3 h = size * 0.5f;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < -h[i] || o[i] > h[i]) return false;
					continue;
				}
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > enter) { enter = t1; axis = i; }
				if (t2 < exit) exit = t2;
			}
			if (axis < 0 || enter > exit || enter < 0) return false;
			t = enter;
			Vector3 n = Vector3.zero;
			n[axis] = d[axis] > 0 ? -1 : 1;
			Vector3 s3 = transform.lossyScale;
			n = new Vector3(n.x / s3.x, n.y / s3.y, n.z / s3.z);
			normal = (transform.rotation * n).normalized;
			return true;
		}

		internal override void CopyTo(Component clone, Func<object, object> remap)
		{
			base.CopyTo(clone, remap);
			((BoxCollider)clone).size = size;
			((BoxCollider)clone).center = center;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center = Vector3.zero;

		float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		public override Bounds bounds
		{
			get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2); }
		}

		internal override bool Intersect(Vector3 origin, Vector3 dir, out float t, out Vector3 normal)
		{
			t = 0;
			normal = Vector3.zero;
			Vector3 c = transform.TransformPoint(center);
			float r = WorldRadius;
			Vector3 oc = origin - c;
			float b = Vector3.Dot(oc, dir);
			float q = oc.sqrMagnitude - r * r;
			if (q <= 0) return false;
			float disc = b * b - q;
			if (disc < 0) return false;
			t = -b - (float)Math.Sqrt(disc);
			if (t < 0) return false;
			normal = (origin + dir * t - c).normalized;
			return true;
		}

		internal override void CopyTo(Component clone, Func<object, object> remap)
		{
			base.CopyTo(clone, remap);
			((SphereCollider)clone).radius = radius;
			((SphereCollider)clone).center = center;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return false;
			bool found = false;
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if (col == null || !col.enabled) continue;
					RaycastHit h;
					if (col.Raycast(new Ray(origin, dir), out h, distance) && (!found || h.distance < hitInfo.distance))
					{
						hitInfo = h;
						found = true;
					}
				}
			}
			return found;
		}
	}

	/// <summary>
	/// Only the kinematic flag is kept: nothing here moves a body under gravity or forces, and the
	/// joints below hold no constraint, unlike Unity's physics.
	/// </summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
		internal override void CopyTo(Component clone, Func<object, object> remap) { ((Rigidbody)clone).isKinematic = isKinematic; }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		internal override void CopyTo(Component clone, Func<object, object> remap) { ((Joint)clone).connectedBody = (Rigidbody)remap(connectedBody); }
	}

	public class SpringJoint : Joint { }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Color backgroundColor;
		public float nearClipPlane = 0.3f;

		public float aspect { get { return Screen.width / (float)Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects())
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		/// <summary>
		/// The projection is always orthographic, and aspect comes from the whole screen, unlike
		/// Unity, whose camera may use a perspective projection and its own viewport rectangle.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((l.x / (orthographicSize * aspect) * 0.5f + 0.5f) * Screen.width,
				(l.y / orthographicSize * 0.5f + 0.5f) * Screen.height, l.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 l = new Vector3((s.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
				(s.y / Screen.height - 0.5f) * 2 * orthographicSize, s.z);
			return transform.position + transform.rotation * l;
		}

		public Ray ScreenPointToRay(Vector3 s)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.rotation * Vector3.forward);
		}

		internal override void CopyTo(Component clone, Func<object, object> remap)
		{
			base.CopyTo(clone, remap);
			((Camera)clone).orthographicSize = orthographicSize;
			((Camera)clone).backgroundColor = backgroundColor;
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Font : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}

		// The game sets only "_MainTex", the main texture.
		public void SetTextureOffset(string propertyName, Vector2 offset) { mainTextureOffset = offset; }
		/// <summary>
		/// As with the offset, the property name is ignored and the main texture's scale is set,
		/// unlike Unity, which sets the named property.
		/// </summary>
		public void SetTextureScale(string propertyName, Vector2 scale) { mainTextureScale = scale; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		bool ownsMaterial;

		public Material sharedMaterial { get { return shared; } set { shared = value; ownsMaterial = false; } }
		// As in Unity, reading material gives this renderer its own copy of the shared one.
		public Material material
		{
			get
			{
				if (shared != null && !ownsMaterial)
				{
					shared = new Material(shared);
					ownsMaterial = true;
				}
				return shared;
			}
			set { shared = value; ownsMaterial = false; }
		}

		internal override void CopyTo(Component clone, Func<object, object> remap)
		{
			((Renderer)clone).enabled = enabled;
			((Renderer)clone).shared = shared;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
	}

	public class MeshFilter : Component
	{
		Mesh shared;
		bool ownsMesh;

		public Mesh sharedMesh { get { return shared; } set { shared = value; ownsMesh = false; } }
		// As in Unity, reading mesh gives this filter its own copy, or a new mesh when none is set.
		public Mesh mesh
		{
			get
			{
				if (!ownsMesh)
				{
					Mesh m = new Mesh();
					if (shared != null)
					{
						m.vertices = (Vector3[])shared.vertices.Clone();
						m.uv = (Vector2[])shared.uv.Clone();
						m.triangles = (int[])shared.triangles.Clone();
					}
					shared = m;
					ownsMesh = true;
				}
				return shared;
			}
			set { shared = value; ownsMesh = true; }
		}
		internal override void CopyTo(Component clone, Func<object, object> remap) { ((MeshFilter)clone).shared = shared; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying;

		/// <summary>
		/// isPlaying stays true until Stop, unlike Unity, where it turns false when a clip that
		/// does not loop reaches its end.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }

		internal override void CopyTo(Component clone, Func<object, object> remap)
		{
			base.CopyTo(clone, remap);
			AudioSource a = (AudioSource)clone;
			a.clip = clip;
			a.volume = volume;
			a.loop = loop;
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		internal override void CopyTo(Component clone, Func<object, object> remap) { ((ParticleEmitter)clone).emit = emit; }
	}

	public class EllipsoidParticleEmitter : ParticleEmitter { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
	}

	public class AssetBundle : Object
	{
		public Object mainAsset;
	}

	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets()
		{
			// The operation is done at once and unloads nothing, unlike Unity, which frees unused
			// assets over the following frames.
			AsyncOperation op = new AsyncOperation();
			op.done = true;
			return op;
		}
	}
}
