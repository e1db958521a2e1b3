// Stand-in for the Unity engine (UnityEngine): renderers, materials, textures, cameras and lights; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool rendererEnabled = true;
		Material[] materials = new Material[0];

		public bool enabled { get { return rendererEnabled; } set { rendererEnabled = value; } }

		/// <summary>
		/// This stub returns the shared material, so a change to it reaches every renderer that
		/// uses it, while Unity's getter makes a copy for this renderer.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }

		public Material sharedMaterial
		{
			get { return materials.Length > 0 ? materials[0] : null; }
			set
			{
				if (materials.Length == 0)
					materials = new Material[1];
				materials[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])materials.Clone(); }
			set { materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class LineRenderer : Renderer
	{
		List<Vector3> positions = new List<Vector3>();

		/// <summary>
		/// This stub grows the list to fit any index, while Unity keeps positionCount fixed and
		/// reports an error for an index outside it.
		/// </summary>
		public void SetPosition(int index, Vector3 position)
		{
			while (positions.Count <= index)
				positions.Add(Vector3.zero);
			positions[index] = position;
		}

		public Vector3 GetPosition(int index) { return positions[index]; }

		public int positionCount { get { return positions.Count; } }
	}

	public class Material : Object
	{
		Color materialColor = new Color(1f, 1f, 1f, 1f);
		Texture texture;

		public Material() { }

		public Color color { get { return materialColor; } set { materialColor = value; } }
		public Texture mainTexture { get { return texture; } set { texture = value; } }
	}

	public class Texture : Object
	{
		public Texture() { }
	}

	public sealed class Camera : Behaviour
	{
		/// <summary>
		/// This stub uses a fixed 1280 by 720 screen and a 60-degree field of view, while Unity
		/// uses the real screen size and each camera's fieldOfView.
		/// </summary>
		internal const int ScreenWidth = 1280, ScreenHeight = 720;
		const float FieldOfView = 60f;

		public static Camera main
		{
			get
			{
				foreach (Camera c in EngineHost.cameras)
					if (!c.destroyed && c.enabled && c.gameObject.activeInHierarchyRaw && c.gameObject.tag == "MainCamera")
						return c;
				return null;
			}
		}

		float TanHalfFov { get { return (float)Math.Tan(FieldOfView * Math.PI / 360.0); } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float t = TanHalfFov, aspect = (float)ScreenWidth / ScreenHeight;
			float x = (2f * position.x / ScreenWidth - 1f) * t * aspect;
			float y = (2f * position.y / ScreenHeight - 1f) * t;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float t = TanHalfFov, aspect = (float)ScreenWidth / ScreenHeight;
			float x = (p.x / (p.z * t * aspect) + 1f) * 0.5f * ScreenWidth;
			float y = (p.y / (p.z * t) + 1f) * 0.5f * ScreenHeight;
			return new Vector3(x, y, p.z);
		}
	}

	public enum LightShadows
	{
		None,
		Hard,
		Soft
	}

	public sealed class Light : Behaviour
	{
		LightShadows lightShadows = LightShadows.None;

		public LightShadows shadows { get { return lightShadows; } set { lightShadows = value; } }
	}

	public sealed class RenderSettings
	{
		public static Material skybox { get; set; }
	}
}
