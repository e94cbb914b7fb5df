// Stand-in for Unity's Camera (Unity cannot be had here): nothing is drawn; it keeps its viewport values and
// gives the plain rays and points the code asks for. The main camera is a Camera on a "Main Camera" object.
namespace UnityEngine
{
	/// <summary>A camera; nothing is drawn.</summary>
	public class Camera : Behaviour
	{
		/// <summary>The camera on the "Main Camera" object (made on first look-up, as the scene would hold it).</summary>
		public static Camera main
		{
			get { return GameObject.Find("Main Camera").GetComponent<Camera>(); }
		}

		/// <summary>The Unity 3.5 name of main.</summary>
		public static Camera mainCamera
		{
			get { return main; }
		}

		/// <summary>Width over height of the screen.</summary>
		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		/// <summary>Half the height of the view.</summary>
		public float orthographicSize { get; set; } = 1f;

		/// <summary>The part of the screen drawn to, in screen fractions.</summary>
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		/// <summary>The ray through a screen point (a plain value: Physics.Raycast hits the pointed object).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray();
		}

		/// <summary>A world point on the screen (plain: the same values).</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position;
		}
	}
}
