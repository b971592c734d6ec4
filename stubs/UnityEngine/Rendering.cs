// Stand-in for UnityEngine's rendering classes (Renderer, MeshRenderer, SkinnedMeshRenderer, Material,
// Shader, Camera, Light, LOD, LODGroup, QualitySettings, Graphics, GL, ParticleSystem): values are kept,
// nothing is drawn. Camera maps screen and world points with a plain orthographic view.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_Material;
		public bool enabled = true;
		// Made on first use when none was set, as the engine gives every renderer one.
		public Material material
		{
			get { return m_Material ?? (m_Material = new Material((Shader)null)); }
			set { m_Material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; }

		public Shader shader { get; set; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float v; return m_Floats.TryGetValue(propertyName, out v) ? v : 0f; }
		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color v; return m_Colors.TryGetValue(propertyName, out v) ? v : Color.clear; }
		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
		internal Texture GetTexture(string propertyName) { Texture v; return m_Textures.TryGetValue(propertyName, out v) ? v : null; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[propertyName] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { m_Scales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { Vector2 v; return m_Scales.TryGetValue(propertyName, out v) ? v : new Vector2(1f, 1f); }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();

		public static int globalMaximumLOD { get; set; } = int.MaxValue;
		/// <summary>
		/// Always 2000 in this stub, whereas Unity reports the render queue the shader itself
		/// declares.
		/// </summary>
		public int renderQueue { get; } = 2000;

		public static void SetGlobalColor(string propertyName, Color color) { s_Globals[propertyName] = color; }
		public static void SetGlobalFloat(string propertyName, float value) { s_Globals[propertyName] = value; }
		public static void SetGlobalVector(string propertyName, Vector4 vec) { s_Globals[propertyName] = vec; }
		public static void SetGlobalMatrix(string propertyName, Matrix4x4 mat) { s_Globals[propertyName] = mat; }
		public static void SetGlobalTexture(string propertyName, Texture tex) { s_Globals[propertyName] = tex; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public RenderTexture targetTexture;
		Shader m_ReplacementShader;

		[Obsolete("use Camera.nearClipPlane")]
		public float near { get { return nearClipPlane; } }
		[Obsolete("use Camera.farClipPlane")]
		public float far { get { return farClipPlane; } }

		// The first enabled camera of an active live object tagged "MainCamera", else the first such camera
		// with any tag.
		public static Camera main
		{
			// Unity gives null when no enabled camera is tagged "MainCamera"; this stub falls back
			// to the first enabled camera it finds.
			get
			{
				Camera first = null;
				foreach (GameObject g in EngineHost.SceneObjects())
				{
					if (!g.activeInHierarchy) continue;
					foreach (Component c in g.components)
					{
						Camera cam = c as Camera;
						if (IsNull(cam) || !cam.enabled) continue;
						if (g.tag == "MainCamera") return cam;
						if (first == null) first = cam;
					}
				}
				return first;
			}
		}

		[Obsolete("use Camera.main")]
		public static Camera mainCamera { get { return main; } }

		// Half the view's size in world units.
		float HalfHeight { get { return orthographicSize; } }
		float HalfWidth { get { return orthographicSize * Screen.width / (float)Screen.height; } }

		// Screen x, y in pixels (origin bottom left); z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			// Always an orthographic mapping that ignores the camera's rotation, unlike Unity,
			// which uses the camera's real projection and orientation.
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x / Screen.width * 2f - 1f) * HalfWidth,
				c.y + (position.y / Screen.height * 2f - 1f) * HalfHeight, c.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(((position.x - c.x) / HalfWidth + 1f) * 0.5f * Screen.width,
				((position.y - c.y) / HalfHeight + 1f) * 0.5f * Screen.height, position.z - c.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			return ScreenToViewportPoint(WorldToScreenPoint(position));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
		}

		/// <summary>
		/// Draws nothing and always gives false in this stub; Unity renders the faces and gives
		/// true when that succeeds.
		/// </summary>
		public bool RenderToCubemap(Cubemap cubemap, int faceMask) { return false; }

		/// <summary>
		/// The replacement tag is ignored and the stored shader is never read, so rendering is
		/// unchanged, unlike Unity.
		/// </summary>
		public void SetReplacementShader(Shader shader, string replacementTag) { m_ReplacementShader = shader; }

		// Orthographic projection (OpenGL style) of this camera's view.
		public Matrix4x4 projectionMatrix
		{
			get
			{
				// Always orthographic here; Unity builds a perspective matrix unless the camera is
				// set to orthographic.
				float n = nearClipPlane, f = farClipPlane;
				Matrix4x4 m = Matrix4x4.identity;
				m.m00 = 1f / HalfWidth;
				m.m11 = 1f / HalfHeight;
				m.m22 = -2f / (f - n);
				m.m23 = -(f + n) / (f - n);
				return m;
			}
		}

		// World to camera space: the inverse of the camera's placement, with z turned to point backwards.
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Quaternion inv = Quaternion.Inverse(transform.rotation);
				Vector3 t = inv * -transform.position;
				Vector3 cx = inv * Vector3.right, cy = inv * Vector3.up, cz = inv * Vector3.forward;
				Matrix4x4 m = Matrix4x4.identity;
				m.m00 = cx.x; m.m10 = cx.y; m.m20 = -cx.z;
				m.m01 = cy.x; m.m11 = cy.y; m.m21 = -cy.z;
				m.m02 = cz.x; m.m12 = cz.y; m.m22 = -cz.z;
				m.m03 = t.x; m.m13 = t.y; m.m23 = -t.z;
				return m;
			}
		}
	}

	public class Light : Behaviour
	{
		public float range = 10f;
	}

	public struct LOD
	{
		internal float screenRelativeTransitionHeight;
		internal Renderer[] renderers;
		public LOD(float screenRelativeTransitionHeight, Renderer[] renderers)
		{
			this.screenRelativeTransitionHeight = screenRelativeTransitionHeight;
			this.renderers = renderers;
		}
	}

	public class LODGroup : Component
	{
		LOD[] m_LODs = new LOD[0];
		public void SetLODS(LOD[] lods) { m_LODs = (LOD[])lods.Clone(); }
		public void RecalculateBounds() { }
	}

	public static class QualitySettings
	{
		public static int maximumLODLevel { get; set; }
	}

	public static class Graphics
	{
		/// <summary>
		/// Does nothing in this stub; Unity draws source into dest through the material.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public static class GL
	{
		public static void InvalidateState() { }
	}

	// Play starts it; one that does not loop stops once duration (simulated seconds) has passed.
	public class ParticleSystem : Component
	{
		bool m_Playing;
		float m_StartTime;
		public bool loop = true;
		public bool enableEmission = true;
		public float emissionRate = 10f;
		internal float duration = 5f;

		public bool isPlaying { get { return m_Playing && (loop || Time.time - m_StartTime < duration); } }

		public void Play()
		{
			m_Playing = true;
			m_StartTime = Time.time;
		}
	}
}
