/*
 * Holds types for imported Tiled map layers and objects, and console logging helpers. TileAnimator
 * shows its mesh only during one window of a repeating cycle. Logger reports a Begin line when it
 * is built and an End line when it is disposed, so a using block brackets a piece of work in the
 * log.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
namespace Tiled2Unity
{
	public class ObjectLayer : Layer
	{
		public Color Color;
	}
	public class PolygonObject : TmxObject
	{
	}
	public class PolylineObject : TmxObject
	{
	}
	public class RectangleObject : TmxObject
	{
	}
	public class SortingLayerExposed : MonoBehaviour
	{
	}
	public class TileAnimator : MonoBehaviour
	{
		/// <summary>
		/// With all three at -1, the window in Update runs from -1 to -2, which is empty, so the
		/// mesh stays hidden.
		/// </summary>
		public float StartTime = -1f;
		public float Duration = -1f;
		public float TotalAnimationTime = -1f;
		private float timer;
		private MeshRenderer meshRenderer;
		private void Awake()
		{
			meshRenderer = GetComponent<MeshRenderer>();
		}
		private void Start()
		{
			timer = 0f;
		}
		private void Update()
		{
			timer += Time.deltaTime;
			// Wraps the timer into one cycle; for example, a total of 1.0 and a timer of 2.3 give
			// 0.3. A total of zero or less skips the loop, so the timer just grows.
			while (TotalAnimationTime > 0f && timer > TotalAnimationTime)
			{
				timer -= TotalAnimationTime;
			}
			// Visible for StartTime <= timer < StartTime + Duration; for example, start 0.5 and
			// duration 0.25 show the mesh from 0.5 up to, but not including, 0.75.
			meshRenderer.enabled = timer >= StartTime && timer < StartTime + Duration;
		}
	}
	public class TileLayer : Layer
	{
	}
	public class TileObject : TmxObject
	{
		[Header("Tmx Tile Object Properties (Raw Data)")]
		public bool TmxFlippingHorizontal;
		public bool TmxFlippingVertical;
		[Header("Tile Object Properties"), Tooltip("Imported Tile Width (after scaling and transforms applied)")]
		public float TileWidth;
		[Tooltip("Imported Tile Height (after scaling and transforms applied)")]
		public float TileHeight;
	}
}
namespace Tiled2Unity
{
	public static class Log
	{
        private static readonly bool Enabled = true;

		public static void Report(string msg)
		{
			// Enabled is fixed true and readonly, so every message is printed.
			if (Log.Enabled)
			{
				Console.WriteLine(msg);
			}
		}
		public static void Report(string fmt, params object[] args)
		{
			string msg = string.Format(fmt, args);
			Log.Report(msg);
		}
	}
	public class Logger : IDisposable
	{
		private readonly string message;
		/// <summary>
		/// Formats the text first, then passes the result to the single-string constructor, which
		/// does the Begin report.
		/// </summary>
		public Logger(string fmt, params object[] args) : this(string.Format(fmt, args))
		{
		}
		public Logger(string message)
		{
			this.message = message;
			Log.Report("[Tiled2Unity]Begin: {0}", new object[]
			{
				this.message
			});
		}
		public void Dispose()
		{
			Log.Report("[Tiled2Unity]End: {0}", new object[]
			{
				this.message
			});
		}
	}
}
