/*
 * Turns every frame into a text fingerprint: BeginDrawing empties a StringBuilder, each draw call
 * appends one record of its kind letter, the visual object's hash code and its key numbers, and
 * EndDrawing compares the finished string with the one kept from the frame before. Transforms and
 * clips are recorded when pushed, so their nesting shows in the order of records, and the pops add
 * nothing. Parent links live only in a dictionary and never enter the fingerprint. Every object
 * the factory hands out is an instance of one private class that implements all the visual object
 * interfaces.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Renmevik.Component.Media;
using Renmevik.Math;
using Renmevik.Model.Drawing;

namespace Renmevik.Component.MediaCore.Utilities
{
	/// <summary>
	/// A drawing device that draws nothing: it writes down what a frame draws (which object, where,
	/// which text) and tells after EndDrawing whether that differs from the frame before
	/// (HasChanges), so that a player without a timed render loop knows whether the drawing is
	/// animated. It is its own visual object factory.
	/// </summary>
	public class AnimationDetectionDrawingDevice : IDrawingDevice, IVisualObjectFactory
	{
		/// <summary>
		/// The root is a plain VisualObject that is never entered into the parent map, so
		/// IsVisualObjectAddedToParent is false for it.
		/// </summary>
		public AnimationDetectionDrawingDevice()
		{
			m_rootVisualObject = new VisualObject();
		}

		public bool HasChanges
		{
			// Reflects only the last completed EndDrawing; it stays false until a first frame has
			// ended.
			get { return m_hasChanges; }
		}

		#region IDrawingDevice

		public IGroupVisualObject RootVisualObject
		{
			get { return m_rootVisualObject; }
		}

		public void AddVisualObjectToParent(IVisualObject visualObjectToAdd, IGroupVisualObject parent)
		{
			// Indexer assignment keeps one parent per object: adding an object again, to any
			// parent, replaces its earlier parent instead of throwing.
			m_parents[visualObjectToAdd] = parent;
		}

		public void RemoveVisualObjectFromParent(IVisualObject visualObjectToRemove, IGroupVisualObject parent)
		{
			// Removes the object whatever parent is given, since each object has at most one
			// entry.
			m_parents.Remove(visualObjectToRemove);
		}

		public bool IsVisualObjectAddedToParent(IVisualObject visualObject, IGroupVisualObject parent)
		{
			IGroupVisualObject actualParent;
			// A null parent asks whether the object is attached anywhere; otherwise the recorded
			// parent must be the same reference.
			return m_parents.TryGetValue(visualObject, out actualParent) && (parent == null || actualParent == parent);
		}

		public bool BeginDrawing()
		{
			// Starts a new fingerprint; the previous frame survives only as m_lastFrame. There is
			// no surface that could be missing, so this always returns true.
			m_frame.Clear();
			return true;
		}

		public void EndDrawing()
		{
			string frame = m_frame.ToString();
			// The first completed frame always counts as a change because there is nothing to
			// compare with; after that any differing record, number or text counts, for example a
			// rectangle whose left edge moves from 10 to 11.
			m_hasChanges = m_lastFrame == null || frame != m_lastFrame;
			m_lastFrame = frame;
		}

		public void PushTransform(IGroupVisualObject groupVisualObject, Matrix3 transform)
		{
			// Records the entries of the first two matrix rows, six numbers, tagged T.
			Record("T", groupVisualObject, transform[0, 0], transform[0, 1], transform[0, 2], transform[1, 0], transform[1, 1], transform[1, 2]);
		}

		public void PopTransform(IGroupVisualObject groupVisualObject)
		{
		}

		public void PushClipping(IGroupVisualObject groupVisualObject, Rect2 clipViewPort, Rect2 clipViewBox)
		{
			// Only the clip's view port corners are recorded; the clip view box does not enter the
			// fingerprint.
			Record("C", groupVisualObject, clipViewPort.P00.X, clipViewPort.P00.Y, clipViewPort.P11.X, clipViewPort.P11.Y);
		}

		public void PopClipping(IGroupVisualObject groupVisualObject)
		{
		}

		public void BeginDrawGroup(IGroupVisualObject groupVisualObject)
		{
		}

		public void EndDrawGroup(IGroupVisualObject groupVisualObject)
		{
		}

		public void BeginDrawVideoComposition(IVideoCompositionVisualObject videoCompositionVisualObject, long start, long end, Rect2 destRect)
		{
			// The composition's range and target rectangle are recorded, so a moved or retimed
			// composition counts as a change.
			Record("VC", videoCompositionVisualObject, start, end, destRect.P00.X, destRect.P00.Y, destRect.P11.X, destRect.P11.Y);
		}

		public void EndDrawVideoComposition(IVideoCompositionVisualObject videoCompositionVisualObject)
		{
		}

		public void DrawImage(IImageVisualObject imageVisualObject, Rect2 srcRect, Rect2 destRect)
		{
			// The source rectangle is left out; only where the image lands is recorded.
			Record("I", imageVisualObject, destRect.P00.X, destRect.P00.Y, destRect.P11.X, destRect.P11.Y);
		}

		/// <summary>
		/// Video frames are not drawing animation: only where the video stands is written down.
		/// </summary>
		public bool DrawVideo(IVideoVisualObject videoVisualObject, long start, long end, long position, Rect2 srcRect, Rect2 destRect)
		{
			// Start and end are recorded but position and source rectangle are not, so playing
			// video alone keeps HasChanges false.
			Record("V", videoVisualObject, start, end, destRect.P00.X, destRect.P00.Y, destRect.P11.X, destRect.P11.Y);
			return true;
		}

		public void DrawLiveVideo(ILiveVideoVisualObject liveVideoVisualObject, Rect2 srcRect, Rect2 destRect, VideoOrientation orientation)
		{
			// Only the destination corners are recorded; orientation and source rectangle are not.
			Record("LV", liveVideoVisualObject, destRect.P00.X, destRect.P00.Y, destRect.P11.X, destRect.P11.Y);
		}

		public void DrawLine(IShapeVisualObject shapeVisualObject, Vector2 p0, Vector2 p1, LineAttribute lineAttribute)
		{
			Record("L", shapeVisualObject, p0.X, p0.Y, p1.X, p1.Y);
		}

		public void DrawRectangle(IShapeVisualObject shapeVisualObject, Rect2 rect, LineAttribute lineAttribute, FillAttribute fillAttribute)
		{
			Record("R", shapeVisualObject, rect.P00.X, rect.P00.Y, rect.P11.X, rect.P11.Y);
		}

		public void DrawEllipse(IShapeVisualObject shapeVisualObject, Vector2 center, double radiusX, double radiusY, LineAttribute lineAttribute, FillAttribute fillAttribute)
		{
			Record("E", shapeVisualObject, center.X, center.Y, radiusX, radiusY);
		}

		public void DrawArc(IShapeVisualObject shapeVisualObject, Vector2 center, double radius, double startAngle, double endAngle, LineAttribute lineAttribute, FillAttribute fillAttribute)
		{
			Record("A", shapeVisualObject, center.X, center.Y, radius, startAngle, endAngle);
		}

		public void DrawPolyline(IShapeVisualObject shapeVisualObject, List<Vector2> points, LineAttribute lineAttribute, FillAttribute fillAttribute, bool close)
		{
			// The record holds the point count and the closed flag as 1 or 0, and the points
			// follow after its newline as x,y; pairs: two points (0,0) and (5,2), closed, give
			// P:<hash>:2,1, then 0,0;5,2;. Moving any single point therefore changes the frame.
			Record("P", shapeVisualObject, points.Count, close ? 1 : 0);
			foreach (Vector2 p in points)
			{
				m_frame.Append(p.X).Append(',').Append(p.Y).Append(';');
			}
		}

		public void DrawText(ITextVisualObject textVisualObject, string text, Vector2 p, Vector2 textBoxSize, double angle, TextAttribute textAttribute, bool editable)
		{
			Record("X", textVisualObject, p.X, p.Y, textBoxSize.X, textBoxSize.Y, angle);
			// The text itself is appended on its own line, so changing only the wording counts as
			// a change.
			m_frame.Append(text).Append('\n');
		}

		/// <summary>
		/// Nothing is rendered here, so text has no measured size.
		/// </summary>
		public TextRectDescriptor MeasureText(ITextVisualObject textVisualObject, string text, Vector2 p, Vector2 textBoxSize, double angle, TextAttribute textAttribute, bool editable)
		{
			return null;
		}

		public void HideVisualObject(IVisualObject visualObject)
		{
			// Hiding is recorded like a draw call, so a frame that hides an object differs from
			// one that does not.
			Record("H", visualObject);
		}

		public void Dispose()
		{
			// Only the parent map is released; the fingerprints stay, so HasChanges keeps its last
			// value.
			m_parents.Clear();
		}

		#endregion

		#region IVisualObjectFactory

		/// <summary>
		/// Every factory method returns a fresh VisualObject whatever interface is asked for; only
		/// the composition variant keeps its timeline object.
		/// </summary>
		public IGroupVisualObject CreateGroupVisualObject()
		{
			return new VisualObject();
		}

		public IShapeVisualObject CreateShapeVisualObject()
		{
			return new VisualObject();
		}

		public ITextVisualObject CreateTextVisualObject()
		{
			return new VisualObject();
		}

		public IImageVisualObject CreateImageVisualObject(string path)
		{
			return new VisualObject();
		}

		public IVideoVisualObject CreateVideoVisualObject(IVideoTimelineObject videoTimelineObject)
		{
			return new VisualObject();
		}

		public IVideoCompositionVisualObject CreateVideoCompositionVisualObject(IVideoCompositionTimelineObject videoCompositionTimelineObject)
		{
			return new VisualObject(videoCompositionTimelineObject);
		}

		public ILiveVideoVisualObject CreateLiveVideoVisualObject(string captureDevicePath, VideoOrientation orientation)
		{
			return new VisualObject();
		}

		#endregion

		private void Record(string kind, IVisualObject visualObject, params double[] values)
		{
			// Each record reads kind:hash:values with a comma after every value, so a line from
			// (0,0) to (10,5) becomes L:<hash>:0,0,10,5, and a newline. A null object writes 0 as
			// its hash. VisualObject does not override GetHashCode, so it keeps the default
			// per-object hash, which stays the same for that object across frames.
			m_frame.Append(kind).Append(':').Append(visualObject == null ? 0 : visualObject.GetHashCode()).Append(':');
			foreach (double value in values)
			{
				m_frame.Append(value).Append(',');
			}
			m_frame.Append('\n');
		}

		/// <summary>
		/// The visual object of every kind this device hands out: it only carries the base members.
		/// </summary>
		private class VisualObject : IGroupVisualObject, IShapeVisualObject, ITextVisualObject, IImageVisualObject, ILiveVideoVisualObject, IVideoVisualObject, IVideoCompositionVisualObject
		{
			public VisualObject()
			{
			}

			public VisualObject(IVideoCompositionTimelineObject videoCompositionTimelineObject)
			{
				m_videoCompositionTimelineObject = videoCompositionTimelineObject;
			}

			public string Id { get; set; }
			public int ZOrder { get; set; }
			public int UpdateId { get; private set; }
			public VideoOrientationEnum VideoOrientation { get; set; }
			/// <summary>
			/// Always null: no element composition exists behind these objects.
			/// </summary>
			public IVideoElementComposition VideoElementComposition { get { return null; } }
			public IVideoCompositionTimelineObject VideoCompositionTimelineObject { get { return m_videoCompositionTimelineObject; } }

			public void Update(int updateId)
			{
				// Only the id is stored; an update changes nothing else about the object.
				UpdateId = updateId;
			}

			public void Dispose()
			{
			}

			private IVideoCompositionTimelineObject m_videoCompositionTimelineObject;
		}

		private VisualObject m_rootVisualObject;
		/// <summary>
		/// Child to parent; each visual object has at most one entry.
		/// </summary>
		private Dictionary<IVisualObject, IGroupVisualObject> m_parents = new Dictionary<IVisualObject, IGroupVisualObject>();
		private StringBuilder m_frame = new StringBuilder();
		/// <summary>
		/// Null until the first EndDrawing, which is what makes that first frame count as a change.
		/// </summary>
		private string m_lastFrame;
		private bool m_hasChanges;
	}
}
