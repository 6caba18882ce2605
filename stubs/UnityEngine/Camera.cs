// Part of the engine stand-in: cameras, their rays, ray casts against box colliders, and the immediate-mode GUI.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Ray casts test only box colliders, and GUI calls draw nothing: they record labels and
	/// buttons for EngineHost to read.
	/// </summary>
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		public delegate void CameraCallback(Camera cam);

		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.objects)
					if (go.runsCallbacks && go.CompareTag("MainCamera"))
					{
						Camera cam = go.GetComponent<Camera>();
						if (cam != null && cam.enabled)
							return cam;
					}
				return null;
			}
		}

		/// <summary>
		/// Unlike Unity, which uses the camera's viewport rectangle, the pixel size here is always
		/// the full screen.
		/// </summary>
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(new Vector3(position.x / pixelWidth, position.y / pixelHeight, 0));
		}

		// The ray starts on the near plane and passes through the viewport point.
		public Ray ViewportPointToRay(Vector3 position)
		{
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 local = new Vector3((2 * position.x - 1) * h * aspect, (2 * position.y - 1) * h, 1);
			Vector3 dir = transform.rotation * local;
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public class MeshCollider : Collider { }

	public class CharacterController : Collider { }

	public class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }

		// Nearest hit on the enabled box colliders of active objects.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (GameObject go in EngineHost.objects.ToArray())
			{
				if (!go.runsCallbacks)
					continue;
				foreach (BoxCollider box in go.GetComponents<BoxCollider>())
				{
					if (!box.enabled)
						continue;
					Matrix4x4 toLocal = go.transform.worldToLocalMatrix;
					Vector3 o = toLocal.MultiplyPoint3x4(ray.origin) - box.center;
					Vector3 d = toLocal.MultiplyVector(ray.direction);
					float enter = 0, exit = float.PositiveInfinity;
					for (int i = 0; i < 3 && enter <= exit; i++)
					{
						float half = box.size[i] * 0.5f;
						if (d[i] == 0)
						{
							if (o[i] < -half || o[i] > half)
								exit = -1;
							continue;
						}
						float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
						enter = Mathf.Max(enter, Mathf.Min(t1, t2));
						exit = Mathf.Min(exit, Mathf.Max(t1, t2));
					}
					if (enter > exit)
						continue;
					Vector3 point = go.transform.TransformPoint(o + d * enter + box.center);
					float distance = Vector3.Distance(ray.origin, point);
					if (distance <= maxDistance && (!hit || distance < hitInfo.distance))
					{
						hit = true;
						hitInfo.point = point;
						hitInfo.distance = distance;
						hitInfo.collider = box;
					}
				}
			}
			return hit;
		}
	}

	public class Physics2D { }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState();
	}

	public sealed class GUISkin
	{
		public GUIStyle button = new GUIStyle();
	}

	public class GUI
	{
		public static GUISkin skin = new GUISkin();

		public static void Label(Rect position, string text) { EngineHost.GuiLabels.Add(text); }

		public static void Label(Rect position, string text, GUIStyle style) { EngineHost.GuiLabels.Add(text); }

		// True in the frame where a touch ends inside the rectangle (GUI y grows downwards).
		public static bool Button(Rect position, string text)
		{
			EngineHost.GuiButtons.Add(new KeyValuePair<Rect, string>(position, text));
			foreach (Touch t in Input.touches)
				if (t.phase == TouchPhase.Ended && position.Contains(new Vector2(t.position.x, Screen.height - t.position.y)))
					return true;
			return false;
		}
	}
}
