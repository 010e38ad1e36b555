using System;
using System.Collections.Generic;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Math;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;

namespace Renmevik.Component.MediaCore
{
	/// <summary>
	/// Visitor that draws the nodes of a drawing document
	/// </summary>
	public class DrawingVisitor : TimeStackVisitorBase,
		IVisitor<IGroup> 
		, IVisitor<IFrame>
		, IVisitor<ISectionNode>
		, IVisitor<ITransformableGroup>
		, IVisitor<IVideoNode>
		, IVisitor<ILiveVideoNode>
		, IVisitor<IImageNode>
		, IVisitor<ILine>
		, IVisitor<IMeasure>
		, IVisitor<IAngle>
		, IVisitor<ITextNode>
		, IVisitor<IRectangle>
		, IVisitor<IEllipse>
		, IVisitor<IPolyline>
		, IVisitor<IDataGraph>
		, IVisitor<IProxyNode>
	{
		#region Construction

		/// <summary>
		/// Constructs a DrawingVisitor.
		/// </summary>
		/// <param name="drawingDevice">The drawing device</param>
		/// <param name="visualObjectFactory">The visual object factory</param>
		/// <param name="timelineObjects">A list of timeline objects</param>
		/// <param name="drawingObjectMap">A dictionary of drawing objects</param>
		/// <param name="activeSections">A list of active sections</param>
		/// <param name="isActiveSectionsDirty">A flag that indicates if the list of active sections is dirty</param>
		/// <param name="time">The drawing time</param>
		/// <param name="nodeTimeOverride">The node time override value</param>
		/// <param name="mayModifyDrawingNodes">If true, drawing nodes may be modified durign the visit</param>
		/// <param name="mayDisposeUnreferencedDrawingObjects">If true, unreferenced drawing objects may be disposed at the end of the visit</param>
		/// <param name="mayDisposeOutdatedDrawingObjects">If true, outdated drawing objects may be disposed at the end of the visit</param>
		/// <param name="isPreviewImageEnabled">If true, preview images will be taken into account</param>
		public DrawingVisitor(
			IDrawingDevice drawingDevice,
			IVisualObjectFactory visualObjectFactory,
			List<ITimelineObject> timelineObjects,
			Dictionary<string, DrawingObject> drawingObjectMap,
			List<INode> activeSections,
			bool isActiveSectionsDirty,
			long time,
			long nodeTimeOverride,
			bool mayModifyDrawingNodes,
			bool mayDisposeUnreferencedDrawingObjects,
			bool mayDisposeOutdatedDrawingObjects,
			bool isPreviewImageEnabled) : base(time)
		{
			// copy the arguments
			m_drawingDevice = drawingDevice;
			m_visualObjectFactory = visualObjectFactory;
			m_timelineObjects = timelineObjects;
			m_drawingObjectMap = drawingObjectMap;
			m_activeSections = activeSections;
			m_isActiveSectionsDirty = isActiveSectionsDirty;
			m_nodeTimeOverride = nodeTimeOverride;
			m_mayModifyDrawingNodes = mayModifyDrawingNodes;
			m_mayDisposeUnreferencedDrawingObjects = mayDisposeUnreferencedDrawingObjects;
			m_mayDisposeOutdatedDrawingObjects = mayDisposeOutdatedDrawingObjects;
			m_isPreviewImageEnabled = isPreviewImageEnabled;

			// reset the must reset flag
			m_mustResetStack = new Stack<bool>();
			// The bottom value is false, so a top-level node resets only on its own conditions.
			// Every group visit pushes one value and pops it again, so this base entry is never
			// popped.
			m_mustResetStack.Push(false);

			// setup the proxy node stack
			m_proxyNodeStack = new Stack<IProxyNode>();

			// setup the data start
			m_dataStart = 0;

			// set the timestamp
			m_timeStamp = DateTime.Now.Ticks;
		}

		#endregion
		#region Public methods
		#region IVisitor Member

		/// <summary>
		/// Visit a document
		/// </summary>
		/// <param name="drawingDocument">The drawing document</param>
		public void VisitDocument(IDocument drawingDocument)
		{
			// remove old drawing objects
			if (m_mayDisposeUnreferencedDrawingObjects && ((drawingDocument.TempFlags & TempNodeFlags.NoUnreferencedDrawingObjectsDisposal) == 0))
			{
				// Unreferenced objects are removed before the visit, so nodes deleted from the
				// document lose their visual objects before anything is drawn this frame.
				DisposeUnreferencedDrawingObjects(drawingDocument);
			}

			// find the drawing object
			DrawingObject drawingObject = null;
			if (GetDrawingObjectAndHideNodeIfRequired(drawingDocument, out drawingObject))
				return;

			// create a drawing object
			if (drawingObject == null)
			{
				drawingObject = new DrawingObject(drawingDocument);
				m_drawingObjectMap[drawingDocument.Id] = drawingObject;
				// The device's root visual object becomes index 0 of the document's drawing
				// object. GetParentGroupVisualObject reads index 0 as the parent group for
				// top-level children.
				drawingObject.VisualObjects.Add(m_drawingDevice.RootVisualObject);
			}

			// visit the drawing document as a group
			Visit(drawingDocument as IGroup);

			// remove old drawing objects
			if (m_mayDisposeOutdatedDrawingObjects)
			{
				// Outdated disposal runs after the visit because UpdateDrawingObject refreshes the
				// timestamp of every object drawn this frame. Only objects left untouched keep an
				// older timestamp.
				DisposeOutdatedDrawingObjects();
			}
		}

		/// <summary>
		/// Visit a frame
		/// </summary>
		/// <param name="frame">The frame</param>
		public void Visit(IFrame frame)
		{
			// find the drawing object
			DrawingObject drawingObject = null;
			if (GetDrawingObjectAndHideNodeIfRequired(frame, out drawingObject))
				return;

			// visit the group aspect of the frame
			VisitGroupPrivate(frame, drawingObject);
		}

		/// <summary>
		/// Visit a transformable group
		/// </summary>
		/// <param name="transformableGroup">The transformable group</param>
		public void Visit(ITransformableGroup transformableGroup)
		{
			// find the drawing object
			DrawingObject drawingObject = null;
			if (GetDrawingObjectAndHideNodeIfRequired(transformableGroup, out drawingObject))
				return;

			// visit the group aspect of the group
			VisitGroupPrivate(transformableGroup, drawingObject);
		}

		/// <summary>
		/// Visit a group
		/// </summary>
		/// <param name="group">The group</param>
		public void Visit(IGroup group)
		{
			// find the drawing object
			DrawingObject drawingObject = null;
			if (GetDrawingObjectAndHideNodeIfRequired(group, out drawingObject))
				return;

			// visit the group
			VisitGroupPrivate(group, drawingObject);
		}

		/// <summary>
		/// Visit a group
		/// </summary>
		/// <param name="group">The group</param>
		/// <param name="drawingObject">The drawing object</param>
		private void VisitGroupPrivate(IGroup group, DrawingObject drawingObject)
		{
			// push time
			PushTime(group);

			// check if a reset needs to occur
			bool isResetRequired = m_mustResetStack.Peek();
			// A group resets when its parent resets, when it is new or was hidden before, or when
			// it is flagged. The result is pushed so that all descendants inherit it.
			if (drawingObject == null || !drawingObject.IsVisible)
				isResetRequired = true;
			if ((group.TempFlags & TempNodeFlags.MustResetObject) != 0)
			{
				isResetRequired = true;

				// reset the flag
				group.TempFlags &= ~TempNodeFlags.MustResetObject;
			}

			// setup the must reset stack
			m_mustResetStack.Push(isResetRequired);

			// update the data start
			if ((group.TempFlags & TempNodeFlags.IsDataStart) != 0)
			{
				// m_dataStart is overwritten and later reset to 0 instead of being restored. After
				// any nested group ends, sibling data graphs see 0 rather than the outer data
				// start.
				m_dataStart = group.AbsoluteStart;
			}

			// update the drawing object
			IGroupVisualObject groupVisualObject = null;
			if (drawingObject == null)
			{
				drawingObject = new DrawingObject(group);
				m_drawingObjectMap[group.Id] = drawingObject;

				// The parent must already have a drawing object in the map. Parents are visited
				// before their children, otherwise this throws.
				IGroupVisualObject parentGroupVisualObject = GetParentGroupVisualObject(group);
				groupVisualObject = m_visualObjectFactory.CreateGroupVisualObject();
				drawingObject.VisualObjects.Add(groupVisualObject);
				m_drawingDevice.AddVisualObjectToParent(groupVisualObject, parentGroupVisualObject);
			}
			else
			{
				// Index 0 of a group's drawing object must be its group visual object, because
				// child nodes are attached to it.
				groupVisualObject = (IGroupVisualObject)drawingObject.VisualObjects[0];
			}
			UpdateDrawingObject(drawingObject, group);

			// get the time
			DataTime time = PeekTime(drawingObject);

			// get the clip rect
			Rect2 clipRect = Rect2.Invalid();
			Rect2 viewBox = Rect2.Invalid();
			// Only frames that have a ClipViewPort clip. The view box is the clip rect mapped from
			// view-port space into view-box space.
			if (group is IFrame)
			{
				IFrame frame = group as IFrame;
				if (frame.ClipViewPort != null)
				{
					clipRect = frame.ClipViewPort.GetValue(time);
					Rect2 viewPort = frame.ViewPort.GetValue(time);
					Rect2 frameViewBox = frame.ViewBox.GetValue(time);
					viewBox = clipRect.Transform(viewPort, frameViewBox);
				}
			}

			// push the clip rect onto the stack
			if (clipRect.IsValid)
			{
				// Clipping is pushed before the transform and popped after it. The pops mirror the
				// pushes so the device stack stays balanced.
				m_drawingDevice.PushClipping(groupVisualObject, clipRect, viewBox);
			}

			// push the transform onto the stack
			Matrix3 transform = group.GetTransformMatrix(time);
			if (transform.IsValid)
			{
				m_drawingDevice.PushTransform(groupVisualObject, transform);
			}

			// begin drawing the group
			m_drawingDevice.BeginDrawGroup(groupVisualObject);

			// handle section group: determine active children
			ISectionGroup sectionGroup = group as ISectionGroup;
			if (sectionGroup != null)
			{
				VisitSectionGroup(sectionGroup, time);
			}

			// visit the children that are visible
			else
			{
				for (int i = 0; i < group.ChildCount; i++)
				{
					INode child = group.Children[i];
					child.Accept(this);
				}
			}

			// end drawing the group
			m_drawingDevice.EndDrawGroup(groupVisualObject);

			// pop the transform
			if (transform.IsValid)
			{
				m_drawingDevice.PopTransform(groupVisualObject);
			}

			// pop the clip rect
			if (clipRect.IsValid)
			{
				m_drawingDevice.PopClipping(groupVisualObject);
			}

			// reset the data start
			m_dataStart = 0;

			// reset the must reset flag
			m_mustResetStack.Pop();

			// pop time
			PopTime();
		}

		/// <summary>
		/// Visit a section group
		/// </summary>
		/// <param name="sectionGroup">The section group</param>
		/// <param name="time">The current node time</param>
		private void VisitSectionGroup(ISectionGroup sectionGroup, DataTime time)
		{
			long timeValue = time.Time;

			// determine active children
			List<INode> activeChildren = new List<INode>();
			FindActiveChildren(sectionGroup, timeValue, activeChildren);

			// update active children
			if (m_isActiveSectionsDirty || m_activeSections == null)
			{
				for (int i = 0; i < sectionGroup.ChildCount; i++)
				{
					INode child = sectionGroup.Children[i];
					child.Accept(this);
				}
			}
			else
			{
				// On the fast path only last frame's active sections plus the newly active ones
				// are visited. Sections that were active and have just ended still get one visit,
				// which hides them. Sections that were never active are not touched at all.
				List<INode> newActiveChildren = new List<INode>();
				newActiveChildren.AddRange(m_activeSections);

				// handle new started nodes
				for (int newNodeIndex = 0; newNodeIndex < activeChildren.Count; newNodeIndex++)
				{
					INode newNode = activeChildren[newNodeIndex];
					bool appended = true;
					for (int nodeIndex = 0; nodeIndex < newActiveChildren.Count; nodeIndex++)
					{
						INode node = newActiveChildren[nodeIndex];
						if (newNode == node)
						{
							appended = false;
							break;
						}
						else if (newNode.Start < node.Start)
						{
							newActiveChildren.Insert(nodeIndex, newNode);
							appended = false;
							break;
						}
					}
					if (appended)
					{
						newActiveChildren.Add(newNode);
					}
				}

				for (int nodeIndex = 0; nodeIndex < newActiveChildren.Count; nodeIndex++)
				{
					INode child = newActiveChildren[nodeIndex];
					child.Accept(this);
				}
			}

			// update m_activeSections
			if (m_activeSections != null)
			{
				// Only the currently active children are stored for the next frame. The list
				// passed in by the caller is changed in place, so the caller sees the result.
				m_activeSections.Clear();
				m_activeSections.AddRange(activeChildren);
			}
		}

		/// <summary>
		/// Visit a line
		/// </summary>
		/// <param name="line">The line</param>
		public void Visit(ILine line)
		{
			// find the drawing object
			DrawingObject drawingObject = null;
			if (GetDrawingObjectAndHideNodeIfRequired(line, out drawingObject))
				return;

			// get visual object
			IShapeVisualObject shapeVO = null;
			IShapeVisualObject arrowBeginVO = null;
			IShapeVisualObject arrowEndVO = null;

			// update the drawing object
			if (drawingObject == null)
			{
				drawingObject = new DrawingObject(line);
				m_drawingObjectMap[line.Id] = drawingObject;

				IGroupVisualObject parentGroupVisualObject = GetParentGroupVisualObject(line);
				shapeVO = m_visualObjectFactory.CreateShapeVisualObject();
				drawingObject.VisualObjects.Add(shapeVO);
				m_drawingDevice.AddVisualObjectToParent(shapeVO, parentGroupVisualObject);

				arrowBeginVO = m_visualObjectFactory.CreateShapeVisualObject();
				drawingObject.VisualObjects.Add(arrowBeginVO);
				m_drawingDevice.AddVisualObjectToParent(arrowBeginVO, parentGroupVisualObject);

				arrowEndVO = m_visualObjectFactory.CreateShapeVisualObject();
				drawingObject.VisualObjects.Add(arrowEndVO);
				m_drawingDevice.AddVisualObjectToParent(arrowEndVO, parentGroupVisualObject);
			}
			else
			{
				shapeVO = (IShapeVisualObject)drawingObject.VisualObjects[0];
				arrowBeginVO = (IShapeVisualObject)drawingObject.VisualObjects[1];
				arrowEndVO = (IShapeVisualObject)drawingObject.VisualObjects[2];
			}
			UpdateDrawingObject(drawingObject, line);

			// get the time
			DataTime time = PeekTime(drawingObject);

			// get points
			Vector2 p0 = line.P0.GetValue(time);
			Vector2 p1 = line.P1.GetValue(time);

			// commit changes to the line
			if (p0 != drawingObject.Points[0] || p1 != drawingObject.Points[1])
			{
				line.Commit();
			}

			// get the line attribute
			LineAttribute lineAttribute = GetLineAttribute(line, time);

			// draw the begin arrow
			UpdateVisualObject(arrowBeginVO, line.UpdateId);
			// The direction p0 - p1 points away from the line, so the arrow head faces outward.
			// The returned point shortens the stroke so the line does not run past the head.
			Vector2 pStrokeBegin = DrawArrowHead(p0, p0 - p1, line.BeginArrowAttribute, lineAttribute, arrowBeginVO);

			// draw the end arrow
			UpdateVisualObject(arrowEndVO, line.UpdateId);
			Vector2 pStrokeEnd = DrawArrowHead(p1, p1 - p0, line.EndArrowAttribute, lineAttribute, arrowEndVO);

			// draw the line
			UpdateVisualObject(shapeVO, line.UpdateId);
			m_drawingDevice.DrawLine(shapeVO, pStrokeBegin, pStrokeEnd, lineAttribute);

			// update the drawing object
			drawingObject.Points[0] = p0;
			drawingObject.Points[1] = p1;
		}

		/// <summary>
		/// Visit a measure
		/// </summary>
		/// <param name="measure">The measure</param>
		public void Visit(IMeasure measure)
		{
			// find the drawing object
			DrawingObject drawingObject = null;
			if (GetDrawingObjectAndHideNodeIfRequired(measure, out drawingObject))
				return;

			// get visual objects
			IShapeVisualObject shapeVO = null;
			ITextVisualObject textVO = null;
			IShapeVisualObject labelBackgroundVO = null;

			// update the drawing object
			if (drawingObject == null)
			{
				drawingObject = new DrawingObject(measure);
				m_drawingObjectMap[measure.Id] = drawingObject;

				IGroupVisualObject parentGroupVisualObject = GetParentGroupVisualObject(measure);
				shapeVO = m_visualObjectFactory.CreateShapeVisualObject();
				drawingObject.VisualObjects.Add(shapeVO);
				m_drawingDevice.AddVisualObjectToParent(shapeVO, parentGroupVisualObject);

				labelBackgroundVO = m_visualObjectFactory.CreateShapeVisualObject();
				drawingObject.VisualObjects.Add(labelBackgroundVO);
				m_drawingDevice.AddVisualObjectToParent(labelBackgroundVO, parentGroupVisualObject);

				textVO = m_visualObjectFactory.CreateTextVisualObject();
				drawingObject.VisualObjects.Add(textVO);
				m_drawingDevice.AddVisualObjectToParent(textVO, parentGroupVisualObject);
			}
			else
			{
				shapeVO = (IShapeVisualObject)drawingObject.VisualObjects[0];
				labelBackgroundVO = (IShapeVisualObject)drawingObject.VisualObjects[1];
				textVO = (ITextVisualObject)drawingObject.VisualObjects[2];
			}
			UpdateDrawingObject(drawingObject, measure);

			// get the time
			DataTime time = PeekTime(drawingObject);

			// get points
			Vector2 p0 = measure.P0.GetValue(time);
			Vector2 p1 = measure.P1.GetValue(time);

			// commit changes to the line
			if (p0 != drawingObject.Points[0] || p1 != drawingObject.Points[1])
			{
				measure.Commit();
			}

			// get the line attribute
			LineAttribute lineAttribute = GetLineAttribute(measure, time);

			// draw reference measures with a dashed line
			if (measure.IsReference)
			{
				// The attribute is cloned before the stroke is replaced, so the shared attribute
				// of the measure stays unchanged.
				lineAttribute = lineAttribute.Clone();
				ColorDouble referenceColor = ColorHelper.GetColorDouble(lineAttribute.Stroke, time);
				lineAttribute.Stroke = new DashColorBrush(new Color(referenceColor.R, referenceColor.G, referenceColor.B, referenceColor.A), new Color(1, 1, 1, 1));
			}

			// draw the line
			UpdateVisualObject(shapeVO, measure.UpdateId);
			m_drawingDevice.DrawLine(shapeVO, p0, p1, lineAttribute);

			// draw the text
			if (measure.TextAttribute != null)
			{
				// construct the text
				string lengthUnit = UnitHelper.GetShortLengthUnitName(measure.Unit);
				// Length is shown with two decimals followed by the short unit name.
				string text = $"{measure.Length:0.00} {lengthUnit}";
				Vector2 textPos = (p0 + p1) * 0.5;
				TextAttribute textAttribute = measure.TextAttribute.Clone();
				textAttribute.HorizontalAlignment = HorizontalAlignment.Center;
				textAttribute.VerticalAlignment = VerticalAlignment.Center;
				Vector2 textSize = Vector2.Invalid();

				// measure the text
				TextRectDescriptor textRectDescriptor = m_drawingDevice.MeasureText(textVO, text, textPos, textSize, 0, textAttribute, false);

				// draw a background for the text
				if (textRectDescriptor.BoundingBox.IsValid)
				{
					Rect2 bb = textRectDescriptor.BoundingBox;
					FillAttribute bbFillAttribute = new FillAttribute();
					bbFillAttribute.FillBrush = new SolidColorBrush(new Color(0, 0, 0, 0.3));
					UpdateVisualObject(labelBackgroundVO, measure.UpdateId);
					m_drawingDevice.DrawRectangle(labelBackgroundVO, bb, null, bbFillAttribute);
					// The box is written back only when it changed and node changes are allowed.
					if (m_mayModifyDrawingNodes && measure.RenderedTextBoundingBox != bb)
					{
						measure.RenderedTextBoundingBox = bb;
					}
				}

				// draw the text
				m_drawingDevice.DrawText(textVO, text, textPos, textSize, 0, textAttribute, false);
			}

			// update the drawing object
			drawingObject.Points[0] = p0;
			drawingObject.Points[1] = p1;
		}

		/// <summary>
		/// Visit an angle
		/// </summary>
		/// <param name="angle">The angle</param>
		public void Visit(IAngle angle)
		{
			// find the drawing object
			DrawingObject drawingObject = null;
			if (GetDrawingObjectAndHideNodeIfRequired(angle, out drawingObject))
			{
				return;
			}

			// get visual objects
			IShapeVisualObject shapeVO0 = null;
			IShapeVisualObject shapeVO1 = null;
			IShapeVisualObject arcVO = null;
			IShapeVisualObject controlPointVO = null;
			ITextVisualObject textVO = null;
			IShapeVisualObject labelBackgroundVO = null;

			// update the drawing object
			if (drawingObject == null)
			{
				drawingObject = new DrawingObject(angle);
				m_drawingObjectMap[angle.Id] = drawingObject;

				IGroupVisualObject parentGroupVisualObject = GetParentGroupVisualObject(angle);
				shapeVO0 = m_visualObjectFactory.CreateShapeVisualObject();
				drawingObject.VisualObjects.Add(shapeVO0);
				m_drawingDevice.AddVisualObjectToParent(shapeVO0, parentGroupVisualObject);

				shapeVO1 = m_visualObjectFactory.CreateShapeVisualObject();
				drawingObject.VisualObjects.Add(shapeVO1);
				m_drawingDevice.AddVisualObjectToParent(shapeVO1, parentGroupVisualObject);

				arcVO = m_visualObjectFactory.CreateShapeVisualObject();
				drawingObject.VisualObjects.Add(arcVO);
				m_drawingDevice.AddVisualObjectToParent(arcVO, parentGroupVisualObject);

				controlPointVO = m_visualObjectFactory.CreateShapeVisualObject();
				drawingObject.VisualObjects.Add(controlPointVO);
				m_drawingDevice.AddVisualObjectToParent(controlPointVO, parentGroupVisualObject);

				labelBackgroundVO = m_visualObjectFactory.CreateShapeVisualObject();
				drawingObject.VisualObjects.Add(labelBackgroundVO);
				m_drawingDevice.AddVisualObjectToParent(labelBackgroundVO, parentGroupVisualObject);

				textVO = m_visualObjectFactory.CreateTextVisualObject();
				drawingObject.VisualObjects.Add(textVO);
				m_drawingDevice.AddVisualObjectToParent(textVO, parentGroupVisualObject);
			}
			else
			{
				shapeVO0 = (IShapeVisualObject)drawingObject.VisualObjects[0];
				shapeVO1 = (IShapeVisualObject)drawingObject.VisualObjects[1];
				arcVO = (IShapeVisualObject)drawingObject.VisualObjects[2];
				controlPointVO = (IShapeVisualObject)drawingObject.VisualObjects[3];
				labelBackgroundVO = (IShapeVisualObject)drawingObject.VisualObjects[4];
				textVO = (ITextVisualObject)drawingObject.VisualObjects[5];
			}
			UpdateDrawingObject(drawingObject, angle);

			// get the time
			DataTime time = PeekTime(drawingObject);

			// get points
			Vector2 p0 = angle.P0.GetValue(time);
			Vector2 p1 = angle.P1.GetValue(time);
			Vector2 p2 = angle.P2.GetValue(time);

			// commit changes to the line
			if (p0 != drawingObject.Points[0] || p1 != drawingObject.Points[1] || p2 != drawingObject.Points[2])
			{
				angle.Commit();
			}

			// get the line attribute
			LineAttribute lineAttribute = GetLineAttribute(angle, time);

			// get the fill attribute
			FillAttribute fillAttribute = GetFillAttribute(angle, time);

			// draw the two arms
			UpdateVisualObject(shapeVO0, angle.UpdateId);
			UpdateVisualObject(shapeVO1, angle.UpdateId);
			m_drawingDevice.DrawLine(shapeVO0, p0, p1, lineAttribute);
			m_drawingDevice.DrawLine(shapeVO1, p0, p2, lineAttribute);

			// determine arc transform
			double armLength0 = (p1 - p0).Length();
			double armLength1 = (p2 - p0).Length();
			// Arc radius is the shorter arm times RelativeArcRadius, capped by MaxArcRadius when
			// that is not negative. For example, arms 10 and 6 with 0.3 give 1.8, and a maximum of
			// 1.5 lowers it to 1.5.
			double arcRadius = armLength0.Minimum(armLength1) * angle.RelativeArcRadius;
			if (angle.MaxArcRadius >= 0 && arcRadius > angle.MaxArcRadius)
				arcRadius = angle.MaxArcRadius;
			double arcStart, arcDelta;
			double arcAngle = angle.GetAngle(time, out arcStart, out arcDelta);

			// draw the arc
			UpdateVisualObject(arcVO, angle.UpdateId);
			m_drawingDevice.DrawArc(arcVO, p0, arcRadius, arcStart, arcDelta, null, fillAttribute);

			// draw an optional control point
			if ((angle.TempFlags & TempNodeFlags.DrawAngleControlPoint) != 0)
			{
				UpdateVisualObject(controlPointVO, angle.UpdateId);
				Vector2 r = new Vector2(1, 1);
				Rect2 bb = new Rect2(p2 - r, p2 + r);
				LineAttribute controlPointLineAttribute = new LineAttribute();
				controlPointLineAttribute.Stroke = new SolidColorBrush(new Color(1, 1, 1, 0.7));
				controlPointLineAttribute.StrokeThickness = 0.1;
				FillAttribute controlPointFillAttribute = new FillAttribute();
				controlPointFillAttribute.FillBrush = new SolidColorBrush(new Color(0, 0, 0, 0.2));
				m_drawingDevice.DrawRectangle(controlPointVO, bb, controlPointLineAttribute, controlPointFillAttribute);
			}
			else
			{
				m_drawingDevice.HideVisualObject(controlPointVO);
			}

			// determine the text rendering offset
			double textOffsetDistance = 0.0;
			if (angle.AngleTextPlacement == AngleTextPlacementEnum.OutsideArc)
			{
				// The label offset is scaled from MaxArcRadius, not from the computed arc radius.
				textOffsetDistance = angle.MaxArcRadius * 1;
			}
			else if (angle.AngleTextPlacement == AngleTextPlacementEnum.InsideArc)
			{
				textOffsetDistance = -angle.MaxArcRadius * 0.4;
			}
			Vector2 offsetDir1 = (p1 - p0).Normalized();
			Vector2 offsetDir2 = (p2 - p0).Normalized();
			Vector2 offsetDir = offsetDir1 + offsetDir2;
			// The two unit arm directions cancel when the arms point in opposite directions. The
			// label then moves straight along +Y.
			if (offsetDir.LengthSquared() != 0)
			{
				offsetDir = offsetDir.Normalized();
			}
			else
			{
				offsetDir = new Vector2(0.0, 1.0);
			}
			if (angle.AngleTextPlacement == AngleTextPlacementEnum.InsideArc)
			{
				// increase the distance on the left and right side when the label is placed inside the arc
				double angle01 = Std.Atan2(offsetDir.Y, offsetDir.X);
				// The factor lies between 1 and 2. A horizontal bisector doubles the inside
				// distance, and a vertical one leaves it unchanged.
				double offsetDistanceExtra = 1.0 + Std.Abs(Std.Cos(angle01));
				textOffsetDistance *= offsetDistanceExtra;
			}
			offsetDir *= textOffsetDistance;
			Vector2 textPos = p0 + offsetDir;

			// construct the text
			double angleInDegree = Util.Deg(arcAngle);
			string text = $" {angleInDegree:0.0}°";

			// draw a label
			if (angle.TextAttribute != null)
			{
				TextAttribute textAttribute = angle.TextAttribute.Clone();
				textAttribute.HorizontalAlignment = HorizontalAlignment.Center;
				textAttribute.VerticalAlignment = VerticalAlignment.Center;

				// measure the text
				Vector2 size = Vector2.Invalid();
				TextRectDescriptor textRectDescriptor = m_drawingDevice.MeasureText(textVO, text, textPos, size, 0, textAttribute, false);
				if (textRectDescriptor.BoundingBox.IsValid)
				{
					Rect2 bb = textRectDescriptor.BoundingBox;
					FillAttribute bbFillAttribute = new FillAttribute();
					bbFillAttribute.FillBrush = new SolidColorBrush(new Color(0, 0, 0, 0.3));
					UpdateVisualObject(labelBackgroundVO, angle.UpdateId);
					m_drawingDevice.DrawRectangle(labelBackgroundVO, bb, null, bbFillAttribute);
				}

				// draw the text
				m_drawingDevice.DrawText(textVO, text, textPos, size, 0, textAttribute, false);
			}

			// update the drawing object
			drawingObject.Points[0] = p0;
			drawingObject.Points[1] = p1;
			drawingObject.Points[2] = p2;
		}

		/// <summary>
		/// Visit a text node
		/// </summary>
		/// <param name="textNode">The text node</param>
		public void Visit(ITextNode textNode)
		{
			// find the drawing object
			DrawingObject drawingObject = null;
			if (GetDrawingObjectAndHideNodeIfRequired(textNode, out drawingObject))
				return;

			// get visual objects
			IShapeVisualObject backgroundShapeVO = null;
			ITextVisualObject textVO = null;

			// update the drawing object
			if (drawingObject == null)
			{
				drawingObject = new DrawingObject(textNode);
				m_drawingObjectMap[textNode.Id] = drawingObject;

				IGroupVisualObject parentGroupVisualObject = GetParentGroupVisualObject(textNode);
				backgroundShapeVO = m_visualObjectFactory.CreateShapeVisualObject();
				drawingObject.VisualObjects.Add(backgroundShapeVO);
				m_drawingDevice.AddVisualObjectToParent(backgroundShapeVO, parentGroupVisualObject);

				textVO = m_visualObjectFactory.CreateTextVisualObject();
				drawingObject.VisualObjects.Add(textVO);
				m_drawingDevice.AddVisualObjectToParent(textVO, parentGroupVisualObject);
			}
			else
			{
				backgroundShapeVO = (IShapeVisualObject)drawingObject.VisualObjects[0];
				textVO = (ITextVisualObject)drawingObject.VisualObjects[1];
			}
			UpdateDrawingObject(drawingObject, textNode);

			// get the time
			DataTime time = PeekTime(drawingObject);

			// get the text attribute
			TextAttribute textAttribute = GetTextAttribute(textNode, time);
			// The stroke is replaced by a solid brush resolved at this time. Opacity is applied
			// only through the opacity > 0 checks below.
			TextAttribute textAttributeWithoutOpacity = textAttribute.Clone();
			ColorDouble colorDouble = ColorHelper.GetColorDouble(textAttributeWithoutOpacity.Stroke, time);
			textAttributeWithoutOpacity.Stroke = ColorHelper.GetSolidColorBrush(colorDouble);

			// get drawing parameters
			string text = textNode.Text.GetValue(time);
			var p0 = textNode.Position.GetValue(time);
			var textBoxSize = textNode.TextBoxSize.GetValue(time);
			var bb = new Rect2(p0, p0 + textBoxSize);
			bool mustCommit = false;

			// update the size
			TextRectDescriptor referenceTextRectDescriptor = null;
			TextRectDescriptor textRectDescriptor = m_drawingDevice.MeasureText(textVO, text, p0, textBoxSize, 0, textAttributeWithoutOpacity, textNode.IsEditing);
			if (textRectDescriptor.BoundingBox.IsValid)
			{
				bb = textRectDescriptor.BoundingBox;

				// add space for the cursor
				var txtSpace = new Vector2(0, 0);
				// The width of "l" serves as a reference glyph width. The box is widened by it on
				// both sides, so the cursor fits at either end.
				referenceTextRectDescriptor = m_drawingDevice.MeasureText(null, "l", txtSpace, txtSpace, 0, textAttributeWithoutOpacity, false);
				if (referenceTextRectDescriptor.BoundingBox.IsValid)
				{
					var cr = new Vector2(referenceTextRectDescriptor.BoundingBox.Width, 0);
					bb[0] = bb[0] - cr;
					bb[1] = bb[1] + cr;
				}

				// save the rendered rectangle
				if (m_mayModifyDrawingNodes && textNode.RenderedBoundingBox != bb)
				{
					// A changed rendered box is written back and committed once. It is skipped
					// when node changes are not allowed.
					textNode.RenderedBoundingBox = bb;
					mustCommit = true;
				}
			}

			// save the rendered array of character rectangles
			if (m_mayModifyDrawingNodes)
			{
				textNode.CharBoundingBoxes = textRectDescriptor.CharBoundingBoxes;
			}

			// check if a commit has to occur
			if (mustCommit)
			{
				textNode.Commit();
			}

			// get the opacity
			double opacity = 1;
			if (textNode.Opacity != null)
			{
				opacity = textNode.Opacity.GetValue(time);
			}

			// draw the background shape							
			UpdateVisualObject(backgroundShapeVO, textNode.UpdateId);
			LineAttribute backgroundLineAttribute = GetLineAttribute(textNode, time);
			FillAttribute backgroundFillAttribute = GetFillAttribute(textNode, time);
			FillAttribute backgroundFillAttributeWithoutOpacity = backgroundFillAttribute.Clone();

			// hide the background shape when the text is not being edited
			if (!textNode.IsEditing && textNode.Text is StringConstData
				 && !textNode.IsFlagSet(NodeFlags.DrawTextBackground))
			{
				backgroundFillAttributeWithoutOpacity.FillBrush = null;
			}

			if (opacity > 0)
			{
				m_drawingDevice.DrawRectangle(backgroundShapeVO, bb, backgroundLineAttribute, backgroundFillAttributeWithoutOpacity);
			}

			UpdateVisualObject(textVO, textNode.UpdateId);

			// determine opacity
			if (opacity > 0)
			{
				m_drawingDevice.DrawText(textVO, text, p0, textBoxSize, 0, textAttributeWithoutOpacity, textNode.IsEditing);
			}

			// handle editable text visual objects during text editing
			var editableTextVO = textVO as IEditableTextVisualObject;
			if (editableTextVO != null)
			{
				if (textNode.IsEditing)
				{
					// While editing, the text is replaced every frame by a constant holding the
					// edited text. Once editing ends, the background rule above treats it as
					// constant text.
					textNode.Text = new StringConstData(editableTextVO.EditedText);
				}
				if (editableTextVO.HasEditingEnded && textNode.IsEditing)
				{
					textNode.IsEditing = false;
				}
			}

			// draw the selection background
			if (textNode.IsEditing && textRectDescriptor.CharBoundingBoxes != null && textRectDescriptor.CharBoundingBoxes.Count > 0)
			{
				// draw the selection background for the selected characters
				if (referenceTextRectDescriptor == null)
				{
					var sp = new Vector2(0, 0);
					referenceTextRectDescriptor = m_drawingDevice.MeasureText(null, "l", sp, sp, 0, textAttributeWithoutOpacity, false);
				}
				// Selection length may be negative. Min and max order the range, so start 5 with
				// length -3 selects characters 2 to 4.
				int charRect0 = textNode.SelectionStart.Minimum(textNode.SelectionStart + textNode.SelectionLength);
				int charRect1 = textNode.SelectionStart.Maximum(textNode.SelectionStart + textNode.SelectionLength);
				var selectedCharacterBackgroundFillAttribute = new FillAttribute();
				selectedCharacterBackgroundFillAttribute.FillBrush = new SolidColorBrush(new Color(1, 1, 1, 0.4));
				for (int charRectIndex = charRect0; charRectIndex < charRect1; charRectIndex++)
				{
					var charBB = textRectDescriptor.CharBoundingBoxes[charRectIndex];
					m_drawingDevice.DrawRectangle(null, charBB, null, selectedCharacterBackgroundFillAttribute);
				}

				// Draw the blinking text cursor.
				// Show it only on time intervals where the remainder of the time through 1e7 is less than 0.8e7.
				long timeFraction = time.Time2 % 10000000;
				if (timeFraction < 8000000)
				{
					// draw the text cursor
					int charRectCursor = textNode.SelectionStart + textNode.SelectionLength;
					double charCursorOffsetFactor = 0.2;
					double cursorWidth = referenceTextRectDescriptor.BoundingBox.Width * charCursorOffsetFactor;

					var charBB = textRectDescriptor.CharBoundingBoxes[charRectCursor];
					// The cursor box keeps the character's height and is 20% of the reference
					// glyph width wide.
					charBB[1] = new Vector2(charBB[0].X + cursorWidth, charBB[1].Y);
					var cursorFillAttribute = new FillAttribute();
					cursorFillAttribute.FillBrush = new SolidColorBrush(new Color(1.0, 1.0, 1.0, 1.0));
					m_drawingDevice.DrawRectangle(null, charBB, null, cursorFillAttribute);
				}
			}
		}

		/// <summary>
		/// Visit a rectangle
		/// </summary>
		/// <param name="rectangle">The rectangle</param>
		public void Visit(IRectangle rectangle)
		{
			// find the drawing object
			DrawingObject drawingObject = null;
			if (GetDrawingObjectAndHideNodeIfRequired(rectangle, out drawingObject))
				return;

			// get visual objects
			IShapeVisualObject shapeVO = null;

			// update the drawing object
			if (drawingObject == null)
			{
				drawingObject = new DrawingObject(rectangle);
				m_drawingObjectMap[rectangle.Id] = drawingObject;

				IGroupVisualObject parentGroupVisualObject = GetParentGroupVisualObject(rectangle);
				shapeVO = m_visualObjectFactory.CreateShapeVisualObject();
				drawingObject.VisualObjects.Add(shapeVO);
				m_drawingDevice.AddVisualObjectToParent(shapeVO, parentGroupVisualObject);
			}
			else
			{
				shapeVO = (IShapeVisualObject)drawingObject.VisualObjects[0];
			}
			UpdateDrawingObject(drawingObject, rectangle);

			// get the time
			DataTime time = PeekTime(drawingObject);

			// get points
			Vector2 p0 = rectangle.P0.GetValue(time);
			Vector2 p1 = rectangle.P1.GetValue(time);

			// construct the source and destination rectangle
			Rect2 bb = new Rect2(p0, p1);

			// commit changes to the rectangle
			if (p0 != drawingObject.Points[0] || p1 != drawingObject.Points[1])
			{
				rectangle.Commit();
			}

			// get the opacity
			double opacity = 1;
			if (rectangle.Opacity != null)
			{
				opacity = rectangle.Opacity.GetValue(time);
			}

			// draw the rectangle
			UpdateVisualObject(shapeVO, rectangle.UpdateId);
			LineAttribute lineAttribute = GetLineAttribute(rectangle, time);
			FillAttribute fillAttribute = GetFillAttribute(rectangle, time);

			// determine opacity
			if (opacity > 0)
			{
				m_drawingDevice.DrawRectangle(shapeVO, bb, lineAttribute, fillAttribute);
			}

			// update the drawing object
			drawingObject.Points[0] = p0;
			drawingObject.Points[1] = p1;
		}

		/// <summary>
		/// Visit an ellipse
		/// </summary>
		/// <param name="ellipse">The ellipse</param>
		public void Visit(IEllipse ellipse)
		{
			// find the drawing object
			DrawingObject drawingObject = null;
			if (GetDrawingObjectAndHideNodeIfRequired(ellipse, out drawingObject))
				return;

			// get visual objects
			IShapeVisualObject shapeVO = null;

			// update the drawing object
			if (drawingObject == null)
			{
				drawingObject = new DrawingObject(ellipse);
				m_drawingObjectMap[ellipse.Id] = drawingObject;

				IGroupVisualObject parentGroupVisualObject = GetParentGroupVisualObject(ellipse);
				shapeVO = m_visualObjectFactory.CreateShapeVisualObject();
				drawingObject.VisualObjects.Add(shapeVO);
				m_drawingDevice.AddVisualObjectToParent(shapeVO, parentGroupVisualObject);
			}
			else
			{
				shapeVO = (IShapeVisualObject)drawingObject.VisualObjects[0];
			}
			UpdateDrawingObject(drawingObject, ellipse);

			// get the time
			DataTime time = PeekTime(drawingObject);

			// get points
			Vector2 p0 = ellipse.Center.GetValue(time);
			Vector2 p1 = ellipse.Radius.GetValue(time);

			// commit changes to the ellipse
			if (p0 != drawingObject.Points[0] || p1 != drawingObject.Points[1])
			{
				ellipse.Commit();
			}

			// draw the ellipse
			UpdateVisualObject(shapeVO, ellipse.UpdateId);
			LineAttribute lineAttribute = GetLineAttribute(ellipse, time);
			FillAttribute fillAttribute = GetFillAttribute(ellipse, time);
			m_drawingDevice.DrawEllipse(shapeVO, p0, p1.X, p1.Y, lineAttribute, fillAttribute);

			// update the drawing object
			drawingObject.Points[0] = p0;
			drawingObject.Points[1] = p1;
		}

		/// <summary>
		/// Visit a polyline
		/// </summary>
		/// <param name="polyline">The polyline</param>
		public void Visit(IPolyline polyline)
		{
			// find the drawing object
			DrawingObject drawingObject = null;
			if (GetDrawingObjectAndHideNodeIfRequired(polyline, out drawingObject))
				return;

			// get visual objects
			IShapeVisualObject shapeVO = null;

			// update the drawing object
			if (drawingObject == null)
			{
				drawingObject = new DrawingObject(polyline);
				m_drawingObjectMap[polyline.Id] = drawingObject;

				IGroupVisualObject parentGroupVisualObject = GetParentGroupVisualObject(polyline);
				shapeVO = m_visualObjectFactory.CreateShapeVisualObject();
				drawingObject.VisualObjects.Add(shapeVO);
				m_drawingDevice.AddVisualObjectToParent(shapeVO, parentGroupVisualObject);
			}
			else
			{
				shapeVO = (IShapeVisualObject)drawingObject.VisualObjects[0];
			}
			UpdateDrawingObject(drawingObject, polyline);

			// get the time
			DataTime time = PeekTime(drawingObject);

			// build points array
			List<Vector2> points = g_vector2ListPool.RequestObject();
			// The lock is held only while the point data is read, so the count and the items come
			// from the same state.
			lock (polyline) // lock the polyline
			{
				for (int i = 0; i < polyline.Points.Count; i++)
				{
					IData<Vector2> pointData = polyline.Points[i];
					Vector2 p = pointData.GetValue(time);
					points.Add(p);
				}
			}

			// draw the polyline
			UpdateVisualObject(shapeVO, polyline.UpdateId);
			LineAttribute lineAttribute = GetLineAttribute(polyline, time);
			FillAttribute fillAttribute = GetFillAttribute(polyline, time);
			m_drawingDevice.DrawPolyline(shapeVO, points, lineAttribute, fillAttribute, false);

			// return list to pool
			points.Clear();
			g_vector2ListPool.ReleaseObject(points);
		}

		/// <summary>
		/// Visit a section node
		/// </summary>
		/// <param name="sectionNode">The section node</param>
		public void Visit(ISectionNode sectionNode)
		{
			// find the drawing object
			DrawingObject drawingObject = null;
			if (GetDrawingObjectAndHideNodeIfRequired(sectionNode, out drawingObject))
				return;

			// push time
			PushTime(sectionNode);

			// check if a reset needs to occur
			bool isResetRequired = m_mustResetStack.Peek();
			if (drawingObject == null || !drawingObject.IsVisible)
				isResetRequired = true;
			if ((sectionNode.TempFlags & TempNodeFlags.MustResetObject) != 0)
			{
				isResetRequired = true;

				// reset the flag
				sectionNode.TempFlags &= ~TempNodeFlags.MustResetObject;
			}

			// setup the must reset stack
			m_mustResetStack.Push(isResetRequired);

			// update the drawing object
			IVideoCompositionVisualObject videoCompositionVisualObject = null;
			if (drawingObject == null)
			{
				drawingObject = new DrawingObject(sectionNode);
				m_drawingObjectMap[sectionNode.Id] = drawingObject;

				// find the timeline object
				IVideoCompositionTimelineObject videoCompositionTimelineObject = null;
				for (int i = 0; i < m_timelineObjects.Count; i++)
				{
					ITimelineObject timelineObject = m_timelineObjects[i];
					if (timelineObject.Id == sectionNode.Id)
					{
						videoCompositionTimelineObject = (IVideoCompositionTimelineObject)timelineObject;
						break;
					}
				}
				videoCompositionVisualObject = m_visualObjectFactory.CreateVideoCompositionVisualObject(videoCompositionTimelineObject);
				drawingObject.VisualObjects.Add(videoCompositionVisualObject);

				IGroupVisualObject parentGroupVisualObject = GetParentGroupVisualObject(sectionNode);
				m_drawingDevice.AddVisualObjectToParent(videoCompositionVisualObject, parentGroupVisualObject);
			}
			else
			{
				videoCompositionVisualObject = (IVideoCompositionVisualObject)drawingObject.VisualObjects[0];
			}
			UpdateDrawingObject(drawingObject, sectionNode);

			// get the time
			DataTime time = PeekTime(drawingObject);

			// get the transform
			Matrix3 transform = sectionNode.GetTransformMatrix(time);
			if (transform.IsValid)
			{
				m_drawingDevice.PushTransform(videoCompositionVisualObject, transform);
			}

			// gather the video nodes
			m_hiddenVideoNodes = new List<IVideoNode>();
			var findVideoNodesVisitor = new FindVideoNodesVisitor(m_hiddenVideoNodes);
			sectionNode.Accept(findVideoNodesVisitor);

			// begin drawing the video composition
			Rect2 viewBox = ((IFrame)sectionNode).ViewBox.GetValue(time);
			m_drawingDevice.BeginDrawVideoComposition(videoCompositionVisualObject, sectionNode.AbsoluteStart, sectionNode.AbsoluteEnd, viewBox);

			// visit child nodes
			for (int i = 0; i < sectionNode.ChildCount; i++)
			{
				INode child = sectionNode.Children[i];
				child.Accept(this);
			}

			// set range of hidden video track
			for (int videoNodeIndex = 0; videoNodeIndex < m_hiddenVideoNodes.Count; videoNodeIndex++)
			{
				IVideoNode videoNode = m_hiddenVideoNodes[videoNodeIndex];
				DrawingObject videoDrawingObject = null;
				m_drawingObjectMap.TryGetValue(videoNode.Id, out videoDrawingObject);
				if (videoDrawingObject != null && videoDrawingObject.VisualObjects != null && videoDrawingObject.VisualObjects.Count > 0)
				{
					IVideoTrackVisualObject videoVisualObject = videoDrawingObject.VisualObjects[0] as IVideoTrackVisualObject;
					if (videoVisualObject != null && videoVisualObject.VideoElementComposition != null)
					{
						long startTime = videoNode.AbsoluteStart;
						long endTime = videoNode.AbsoluteEnd;
						videoVisualObject.VideoElementComposition.SetTrackRange(videoVisualObject.Id, startTime, endTime);
					}
				}
			}
			// The list is cleared so video nodes visited outside a section do not change it.
			m_hiddenVideoNodes = null;

			// end drawing the video composition
			m_drawingDevice.EndDrawVideoComposition(videoCompositionVisualObject);

			// pop the transform
			if (transform.IsValid)
			{
				m_drawingDevice.PopTransform(videoCompositionVisualObject);
			}

			// reset the must reset flag
			m_mustResetStack.Pop();

			// pop time
			PopTime();
		}

		/// <summary>
		/// Visit a video node
		/// </summary>
		/// <param name="videoNode">The video node</param>
		public void Visit(IVideoNode videoNode)
		{
			// find the drawing object
			DrawingObject drawingObject = null;
			if (GetDrawingObjectAndHideNodeIfRequired(videoNode, out drawingObject))
				return;

			// remove the video node from the list of hidden video nodes
			if (m_hiddenVideoNodes != null)
			{
				m_hiddenVideoNodes.Remove(videoNode);
			}

			// determine flags
			bool mustUsePreviewImage = m_isPreviewImageEnabled && !string.IsNullOrEmpty(videoNode.PreviewImagePath);

			// get visual objects
			IVideoVisualObject videoVisualObject = null;
			IImageVisualObject imageVisualObject = null;

			// update the drawing object
			if (drawingObject == null)
			{
				drawingObject = new DrawingObject(videoNode);
				m_drawingObjectMap[videoNode.Id] = drawingObject;

				// find the timeline object
				IVideoTimelineObject videoTimelineObject = null;
				for (int i = 0; i < m_timelineObjects.Count; i++)
				{
					ITimelineObject timelineObject = m_timelineObjects[i];
					if (timelineObject.Id == videoNode.Id)
					{
						videoTimelineObject = (IVideoTimelineObject)timelineObject;
						break;
					}
				}
				if (videoTimelineObject == null)
					throw new MediaComponentException("DrawingVisitor.Video: videoTimelineObject == null");

				IGroupVisualObject parentGroupVisualObject = GetParentGroupVisualObject(videoNode);

				videoVisualObject = m_visualObjectFactory.CreateVideoVisualObject(videoTimelineObject);
				drawingObject.VisualObjects.Add(videoVisualObject);
				m_drawingDevice.AddVisualObjectToParent(videoVisualObject, parentGroupVisualObject);

				if (mustUsePreviewImage)
				{
					imageVisualObject = m_visualObjectFactory.CreateImageVisualObject(videoNode.PreviewImagePath);
					drawingObject.VisualObjects.Add(imageVisualObject);
					m_drawingDevice.AddVisualObjectToParent(imageVisualObject, parentGroupVisualObject);
				}
			}
			else
			{
				videoVisualObject = (IVideoVisualObject)drawingObject.VisualObjects[0];
				// Index 1 exists only if a preview image was created with the drawing object. The
				// preview flag is evaluated again every frame, so it must stay the same for the
				// node's lifetime.
				if (mustUsePreviewImage)
				{
					imageVisualObject = (IImageVisualObject)drawingObject.VisualObjects[1];
				}
				IGroupVisualObject parentGroupVisualObject = GetParentGroupVisualObject(videoNode);
				// The video visual object can be detached from its parent elsewhere, so it is
				// reattached here when needed.
				if (!m_drawingDevice.IsVisualObjectAddedToParent(videoVisualObject, parentGroupVisualObject))
				{
					m_drawingDevice.AddVisualObjectToParent(videoVisualObject, parentGroupVisualObject);
				}
			}
			UpdateDrawingObject(drawingObject, videoNode);

			// get the time
			DataTime time = PeekTime(drawingObject);

			// get points
			Rect2 srcBb = new Rect2(false);
			if (videoNode.SourceRect != null)
			{
				srcBb = videoNode.SourceRect.GetValue(time);
			}
			Rect2 destBb = new Rect2(false);
			if (videoNode.DestRect != null)
			{
				destBb = videoNode.DestRect.GetValue(time);
			}

			// construct the source and destination rectangle
			if (destBb.P00 != drawingObject.Points[0] || destBb.P11 != drawingObject.Points[1])
			{
				videoNode.Commit();
			}

			// draw the video element
			UpdateVisualObject(videoVisualObject, videoNode.UpdateId);
			long allowedBegin = videoNode.AbsoluteStart;
			long allowedEnd = videoNode.AbsoluteEnd;
			// Media position equals visitor time minus the node's start plus the cue-in. For
			// example, time 12 s, start 10 s and cue-in 3 s request 5 s into the clip.
			long desiredTime = Time0 - allowedBegin + videoNode.CueIn;
			bool isWaiting = m_drawingDevice.DrawVideo(videoVisualObject, allowedBegin, allowedEnd, desiredTime, srcBb, destBb);

			// draw the preview image if needed
			if (mustUsePreviewImage)
			{
				// The preview image is drawn only when the video is not waiting and the requested
				// position is exactly 0. While the video is waiting, the image is hidden.
				if (!isWaiting)
				{
					if (desiredTime == 0)
					{
						UpdateVisualObject(imageVisualObject, videoNode.UpdateId);
						m_drawingDevice.DrawImage(imageVisualObject, srcBb, destBb);
					}
				}
				else
				{
					m_drawingDevice.HideVisualObject(imageVisualObject);
				}
			}

			// update the drawing object
			drawingObject.Points[0] = destBb.P00;
			drawingObject.Points[1] = destBb.P11;
		}

		/// <summary>
		/// Visit a live video node
		/// </summary>
		/// <param name="liveVideoNode">The live video node</param>
		public void Visit(ILiveVideoNode liveVideoNode)
		{
			// find the drawing object
			DrawingObject drawingObject = null;
			ILiveVideoVisualObject liveVideoVisualObject = null;

			VideoOrientation orientation = new VideoOrientation(liveVideoNode.VideoOrientation);

			// update the drawing object
			if (!m_drawingObjectMap.ContainsKey(liveVideoNode.Id))
			{
				drawingObject = new DrawingObject(liveVideoNode);
				m_drawingObjectMap[liveVideoNode.Id] = drawingObject;

				IGroupVisualObject parentGroupVisualObject = GetParentGroupVisualObject(liveVideoNode);

				liveVideoVisualObject = m_visualObjectFactory.CreateLiveVideoVisualObject(liveVideoNode.CaptureDevicePath, orientation);
				drawingObject.VisualObjects.Add(liveVideoVisualObject);
				m_drawingDevice.AddVisualObjectToParent(liveVideoVisualObject, parentGroupVisualObject);
			}
			else
			{
				drawingObject = m_drawingObjectMap[liveVideoNode.Id];
				liveVideoVisualObject = (ILiveVideoVisualObject)drawingObject.VisualObjects[0];
			}

			if (liveVideoNode != null)
			{
				// update liveVideoVisualObject's ZOrder from its Parent. This is required to move the z-order when we change non-live video node's z-order
				liveVideoVisualObject.ZOrder = liveVideoNode.ZOrder;
			}

			// get the time
			DataTime time = PeekTime(drawingObject);

			// get points
			Rect2 srcBb = Rect2.Invalid();
			Rect2 destBb = Rect2.Invalid();
			if (liveVideoNode.DestRect != null)
			{
				destBb = liveVideoNode.DestRect.GetValue(time);
			}
			m_drawingDevice.DrawLiveVideo(liveVideoVisualObject, srcBb, destBb, orientation);
		}

		/// <summary>
		/// Visit an image node
		/// </summary>
		/// <param name="imageNode">The image node</param>
		public void Visit(IImageNode imageNode)
		{
			// find the drawing object
			DrawingObject drawingObject = null;
			if (GetDrawingObjectAndHideNodeIfRequired(imageNode, out drawingObject))
				return;

			// get the file path
			string filePath = imageNode.Path;
			// Without a path no visual object is created and nothing is drawn.
			if (filePath == null)
				return;
			if (filePath == string.Empty)
				return;

			// get visual objects
			IImageVisualObject imageVisualObject = null;

			// update the drawing object
			if (drawingObject == null)
			{
				drawingObject = new DrawingObject(imageNode);
				m_drawingObjectMap[imageNode.Id] = drawingObject;

				IGroupVisualObject parentGroupVisualObject = GetParentGroupVisualObject(imageNode);
				imageVisualObject = m_visualObjectFactory.CreateImageVisualObject(filePath);
				drawingObject.VisualObjects.Add(imageVisualObject);
				m_drawingDevice.AddVisualObjectToParent(imageVisualObject, parentGroupVisualObject);
			}
			else
			{
				imageVisualObject = (IImageVisualObject)drawingObject.VisualObjects[0];
			}
			UpdateDrawingObject(drawingObject, imageNode);

			// get the time
			DataTime time = PeekTime(drawingObject);

			// get points
			Rect2 srcBb = new Rect2(false);
			if (imageNode.SourceRect != null)
			{
				srcBb = imageNode.SourceRect.GetValue(time);
			}
			Rect2 destBb = new Rect2(false);
			if (imageNode.DestRect != null)
			{
				destBb = imageNode.DestRect.GetValue(time);
			}

			// construct the source and destination rectangle
			if (destBb.P00 != drawingObject.Points[0] || destBb.P11 != drawingObject.Points[1])
			{
				imageNode.Commit();
			}

			// draw the image
			UpdateVisualObject(imageVisualObject, imageNode.UpdateId);
			m_drawingDevice.DrawImage(imageVisualObject, srcBb, destBb);

			// update the drawing object
			drawingObject.Points[0] = destBb.P00;
			drawingObject.Points[1] = destBb.P11;
		}

		/// <summary>
		/// Visit a data graph
		/// </summary>
		/// <param name="dataGraph">The data graph</param>
		public void Visit(IDataGraph dataGraph)
		{
			// find the drawing object
			DrawingObject drawingObject = null;
			if (GetDrawingObjectAndHideNodeIfRequired(dataGraph, out drawingObject))
				return;

			// get the channel count
			int channelCount = dataGraph.ChannelCount;

			// get a base index
			int visualObjectCount = 0;

			// get visual objects
			IShapeVisualObject backgroundShapeVO = null;
			IShapeVisualObject vLineShapeVO = null;
			IShapeVisualObject hLineShapeVO = null;
			ITextVisualObject buttonTextVO = null;
			IShapeVisualObject buttonBackgroundShapeVO = null;
			var polylineShapeVOs = new IShapeVisualObject[channelCount];

			// update the drawing object
			if (drawingObject == null)
			{
				drawingObject = new DrawingObject(dataGraph);
				m_drawingObjectMap[dataGraph.Id] = drawingObject;

				IGroupVisualObject parentGroupVisualObject = GetParentGroupVisualObject(dataGraph);

				// add the background shape element
				backgroundShapeVO = m_visualObjectFactory.CreateShapeVisualObject();
				drawingObject.VisualObjects.Add(backgroundShapeVO);
				m_drawingDevice.AddVisualObjectToParent(backgroundShapeVO, parentGroupVisualObject);
				visualObjectCount++;

				// add the shape element for the vertical line
				vLineShapeVO = m_visualObjectFactory.CreateShapeVisualObject();
				drawingObject.VisualObjects.Add(vLineShapeVO);
				m_drawingDevice.AddVisualObjectToParent(vLineShapeVO, parentGroupVisualObject);
				visualObjectCount++;

				// add the shape element for the horizontal line
				hLineShapeVO = m_visualObjectFactory.CreateShapeVisualObject();
				drawingObject.VisualObjects.Add(hLineShapeVO);
				m_drawingDevice.AddVisualObjectToParent(hLineShapeVO, parentGroupVisualObject);
				visualObjectCount++;


				// add the text element for the button text
				buttonTextVO = m_visualObjectFactory.CreateTextVisualObject();
				drawingObject.VisualObjects.Add(buttonTextVO);
				m_drawingDevice.AddVisualObjectToParent(buttonTextVO, parentGroupVisualObject);
				visualObjectCount++;

				// add the shape element for the button rectangle
				buttonBackgroundShapeVO = m_visualObjectFactory.CreateShapeVisualObject();
				drawingObject.VisualObjects.Add(buttonBackgroundShapeVO);
				m_drawingDevice.AddVisualObjectToParent(buttonBackgroundShapeVO, parentGroupVisualObject);
				visualObjectCount++;

				// the polyline visual objects must follow the fixed visual objects
				if (visualObjectCount != drawingObject.VisualObjects.Count)
				{
					throw new Exception("must update polylineBaseIndex");
				}

				// add the shape array element for the polyline
				for (int channelIndex = 0; channelIndex < channelCount; channelIndex++)
				{
					IShapeVisualObject polylineShapeVO = m_visualObjectFactory.CreateShapeVisualObject();
					drawingObject.VisualObjects.Add(polylineShapeVO);
					m_drawingDevice.AddVisualObjectToParent(polylineShapeVO, parentGroupVisualObject);
					polylineShapeVOs[channelIndex] = polylineShapeVO;
					var channel = dataGraph.Channels[channelIndex];
					// Each channel gets its own buffer copy, stored in channel order.
					// DataBuffers[i] belongs to channel i.
					IDataBuffer<double> channelDataBufferCopy = new TempDataBuffer<double>();
					channelDataBufferCopy.SetData(channel.Data);
					drawingObject.DataBuffers.Add(channelDataBufferCopy);
				}
			}
			else
			{
				backgroundShapeVO = (IShapeVisualObject)drawingObject.VisualObjects[visualObjectCount++];
				vLineShapeVO = (IShapeVisualObject)drawingObject.VisualObjects[visualObjectCount++];
				hLineShapeVO = (IShapeVisualObject)drawingObject.VisualObjects[visualObjectCount++];
				buttonTextVO = (ITextVisualObject)drawingObject.VisualObjects[visualObjectCount++];
				buttonBackgroundShapeVO = (IShapeVisualObject)drawingObject.VisualObjects[visualObjectCount++];
				for (int channelIndex = 0; channelIndex < channelCount; channelIndex++)
				{
					// The channel count is read again every frame, so it must not exceed the
					// number of polylines created with the drawing object.
					IShapeVisualObject polylineShapeVO = (IShapeVisualObject)drawingObject.VisualObjects[visualObjectCount + channelIndex];
					polylineShapeVOs[channelIndex] = polylineShapeVO;
				}
			}
			UpdateDrawingObject(drawingObject, dataGraph);

			// get time
			DataTime time = PeekTime(drawingObject);
			// Graph time is measured from the last data start. The window spans PastDuration
			// before it and FutureDuration after it. For example, 2 s past and 1 s future give a
			// window of 3e7.
			var nodeTime = Time0 - m_dataStart;
			var nodeTime0 = nodeTime - dataGraph.PastDuration;
			var nodeTime1 = nodeTime + dataGraph.FutureDuration;
			var deltaTime = (double)dataGraph.PastDuration + (double)dataGraph.FutureDuration;
			// An empty window falls back to 1e7, so the x mapping below never divides by zero.
			if (deltaTime == 0)
				deltaTime = 1E7; // 1s in playback speed independant reference time

			// get dimensions of visual object
			Vector2 p0 = dataGraph.P0.GetValue(time);
			Vector2 p1 = dataGraph.P1.GetValue(time);
			Rect2 clientBoundingBox = new Rect2(p0, p1);
			Rect2 normalizedBoundingBox = new Rect2(0, 0, 1, 1);

			// commit changes since drawing without a position does not work anymore...
			dataGraph.Commit();

			// draw the background shape				
			UpdateVisualObject(backgroundShapeVO, dataGraph.UpdateId);
			LineAttribute backgroundShapeLineAttribute = GetLineAttribute(dataGraph, time);
			FillAttribute backgroundShapeFillAttribute = GetFillAttribute(dataGraph, time);
			m_drawingDevice.DrawRectangle(backgroundShapeVO, clientBoundingBox, backgroundShapeLineAttribute, backgroundShapeFillAttribute);
			drawingObject.Points[0] = p0;
			drawingObject.Points[1] = p1;

			// determine the range
			double dataMin = double.MaxValue;
			double dataMax = double.MinValue;

			// draw the channels
			for (int channelIndex = 0; channelIndex < channelCount; channelIndex++)
			{
				var channel = dataGraph.Channels[channelIndex];

				// handle reset
				IDataBuffer<double> channelDataBufferCopy = drawingObject.DataBuffers[channelIndex];
				bool mustReset = (channel.TempFlags & DataGraphChannelTempFlags.MustReset) != 0;
				if (mustReset)
				{
					channelDataBufferCopy.Clear();
					// The reset flag is consumed here, so the buffer is cleared only once.
					channel.TempFlags &= ~DataGraphChannelTempFlags.MustReset;
				}

				// update the data buffers
				channelDataBufferCopy.SetTimeRange(nodeTime0, nodeTime1);

				// update the polyline
				var channelPoints = g_vector2ListPool.RequestObject();
				channelPoints.Clear();

				// get the range
				double channelDataMin, channelDataMax;
				channel.GetDataRange(out channelDataMin, out channelDataMax);

				foreach(var channelDataPoint in channelDataBufferCopy.Samples)
				{
					long channelNodeTime = channelDataPoint.Key;
					double y = channelDataPoint.Value;
					// x runs from 0 at the window start to 1 at the window end. y is inverted so
					// the channel maximum maps to the top of the box.
					double x = (double)(channelNodeTime - nodeTime0) / (double)deltaTime;
					y = 1.0 - (y - channelDataMin) / (channelDataMax - channelDataMin);

					var graphSpacePoint = new Vector2(x, y);

					Vector2 clientSpacePoint = Rect2.Transform(graphSpacePoint, normalizedBoundingBox, clientBoundingBox);

					channelPoints.Add(clientSpacePoint);
				}

				// draw the polyline
				IShapeVisualObject polylineShapeVO = polylineShapeVOs[channelIndex];
				UpdateVisualObject(polylineShapeVO, dataGraph.UpdateId);
				LineAttribute polylineLineAttribute = channel.LineAttribute;
				m_drawingDevice.DrawPolyline(polylineShapeVO, channelPoints, polylineLineAttribute, null, false);

				// free points list
				channelPoints.Clear();
				g_vector2ListPool.ReleaseObject(channelPoints);

				// Only the last channel's range survives the loop and is used for the zero line.
				dataMin = channelDataMin;
				dataMax = channelDataMax;
			}

			// draw the vertical line								
			UpdateVisualObject(vLineShapeVO, dataGraph.UpdateId);
			LineAttribute vLineShapeLineAttribute = GetLineAttribute(dataGraph, time);
			Vector2 vLineP0 = p0;
			Vector2 vLineP1 = p1;
			// the line marks the zero value of the data
			double value = 0.0;
			// The zero line sits between the bottom and the top in proportion to 0 within the
			// range. For example, with min -2 and max 6, it sits 25% up from p1.Y.
			double interp = (value - dataMin) / (dataMax - dataMin);
			vLineP0.Y = p1.Y + (p0.Y - p1.Y) * interp;
			vLineP1.Y = vLineP0.Y;
			m_drawingDevice.DrawLine(vLineShapeVO, vLineP0, vLineP1, vLineShapeLineAttribute);


			// draw the horizontal line													
			UpdateVisualObject(hLineShapeVO, dataGraph.UpdateId);
			LineAttribute hLineShapeLineAttribute = new LineAttribute();
			FillAttribute hLineShapeFillAttribute = GetFillAttribute(dataGraph, time);
			var hLineColor = ColorHelper.GetColorDouble(hLineShapeFillAttribute.FillBrush, time);
			// The time marker uses the inverse of the fill colour at full opacity, so it contrasts
			// with the background.
			hLineColor.R = 1.0 - hLineColor.R;
			hLineColor.G = 1.0 - hLineColor.G;
			hLineColor.B = 1.0 - hLineColor.B;
			hLineColor.A = 1.0;
			hLineShapeLineAttribute.Stroke = ColorHelper.GetSolidColorBrush(hLineColor);
			hLineShapeLineAttribute.StrokeThickness = vLineShapeLineAttribute.StrokeThickness;
			Vector2 hLineP0 = p0;
			Vector2 hLineP1 = p1;

			// the line marks the current time
			value = (double)dataGraph.PastDuration / (double)(dataGraph.PastDuration + dataGraph.FutureDuration);
			hLineP0.X = p0.X + (p1.X - p0.X) * value;
			hLineP1.X = hLineP0.X;
			m_drawingDevice.DrawLine(hLineShapeVO, hLineP0, hLineP1, hLineShapeLineAttribute);

			// draw the button
			UpdateVisualObject(buttonBackgroundShapeVO, dataGraph.UpdateId);
			LineAttribute buttonBackgroundShapeLineAttribute = GetLineAttribute(dataGraph, time);
			FillAttribute buttonBackgroundShapeFillAttribute = new FillAttribute();
			buttonBackgroundShapeFillAttribute.FillBrush = new SolidColorBrush(new Color(0, 0, 0, 0.3));

			if (dataGraph.IsSelected && dataGraph.SyncButtonText != null && dataGraph.SyncButtonTextAttribute != null)
			{
				// draw the button rectangle for text
				var buttonTextAttribute = dataGraph.SyncButtonTextAttribute.Clone();
				// text alignment and size
				var buttonTextSize = Vector2.Invalid();
				// text position
				var buttonTextPos = p1;
				// text content
				var buttonTextContent = dataGraph.SyncButtonText;

				TextRectDescriptor textRectDescriptor = m_drawingDevice.MeasureText(buttonTextVO, buttonTextContent, buttonTextPos, buttonTextSize, 0, buttonTextAttribute, false);
				if (textRectDescriptor.BoundingBox.IsValid)
				{
					// enlarge the button rectangle to have margins around the text
					Rect2 buttonTextRect = textRectDescriptor.BoundingBox;
					// The text box is enlarged by 20% about its P11 corner to leave a margin.
					buttonTextRect = buttonTextRect.Scale(buttonTextRect.P11, 1.2, 1.2);
					// translate the text to have uniform spacing around the text
					Vector2 textPosOffset = (buttonTextRect.Size - textRectDescriptor.BoundingBox.Size) * 0.5;
					// Half the added size offsets the text so the margins are equal. Y is negated
					// to match the anchor at P01.
					textPosOffset.Y = -textPosOffset.Y;

					m_drawingDevice.DrawRectangle(buttonBackgroundShapeVO, buttonTextRect, buttonBackgroundShapeLineAttribute, buttonBackgroundShapeFillAttribute);

					// The rendered button box is stored so it can be used outside this visitor. It
					// is set to invalid whenever the button is hidden.
					dataGraph.RenderedSyncButtonBoundingBox = buttonTextRect;
					buttonTextPos = buttonTextRect.P01 + textPosOffset;

				}
				m_drawingDevice.DrawText(buttonTextVO, buttonTextContent, buttonTextPos, buttonTextSize, 0, buttonTextAttribute, false);
			}
			else
			{
				// hide the button
				dataGraph.RenderedSyncButtonBoundingBox = Rect2.Invalid();
				// A zero-size rectangle is drawn before hiding, so the button shape keeps a
				// current geometry.
				Rect2 buttonTextRect = new Rect2(clientBoundingBox.P11, clientBoundingBox.P11);

				m_drawingDevice.DrawRectangle(buttonBackgroundShapeVO, buttonTextRect, buttonBackgroundShapeLineAttribute, buttonBackgroundShapeFillAttribute);
				m_drawingDevice.HideVisualObject(buttonTextVO);
				m_drawingDevice.HideVisualObject(buttonBackgroundShapeVO);
			}
		}

		/// <summary>
		/// Visit a proxy node
		/// </summary>
		/// <param name="proxyNode">The proxy node</param>
		public void Visit(IProxyNode proxyNode)
		{
			if (proxyNode.Node != null)
			{
				// hide the referenced node if required
				if (HideNodeIfRequired(proxyNode.Node))
					return;

				// push time
				PushTime(proxyNode);

				// visit the node
				m_proxyNodeStack.Push(proxyNode);
				// The proxy stays on the stack while the referenced subtree is visited, so
				// parentless nodes can find a parent group.
				proxyNode.Node.Accept(this);
				m_proxyNodeStack.Pop();

				// pop time
				PopTime();
			}
		}
		#endregion
		#endregion
		#region Private methods

		/// <summary>
		/// Returns the visual object of the node's parent. If the node has
		/// no parent and the visit flow is in a proxy node, the proxy node's
		/// parent is queried
		/// </summary>
		/// <param name="node">The node</param>
		/// <returns>A visual object</returns>
		private IGroupVisualObject GetParentGroupVisualObject(INode node)
		{
			IGroup parent = node.Parent;
			// Nodes reached through a proxy may have no parent of their own. They are attached
			// under the proxy's parent instead, taken from the innermost active proxy.
			if (parent == null && m_proxyNodeStack.Count > 0)
			{
				IProxyNode proxyNode = m_proxyNodeStack.Peek();
				parent = proxyNode.Parent;
			}
			if (parent != null)
			{
				DrawingObject parentDrawingObject = null;
				if (m_drawingObjectMap.ContainsKey(parent.Id))
				{
					parentDrawingObject = m_drawingObjectMap[parent.Id];
					return (IGroupVisualObject)parentDrawingObject.VisualObjects[0];
				}
			}
			// Throws when no parent exists or the parent has not been drawn yet, for example when
			// a child is visited before its group.
			throw new MediaComponentException("GetParentGroupVisualObject: no parent group found");
		}

		/// <summary>
		/// Hides the visual objects of a node
		/// </summary>
		/// <param name="node">The node</param>
		/// <param name="drawingObject">The drawing object</param>
		private void HideNode(INode node, DrawingObject drawingObject)
		{
			if (drawingObject != null)
			{
				for (int visualObjectIndex = 0; visualObjectIndex < drawingObject.VisualObjects.Count; visualObjectIndex++)
				{
					IVisualObject visualObject = drawingObject.VisualObjects[visualObjectIndex];
					m_drawingDevice.HideVisualObject(visualObject);
				}
				drawingObject.IsVisible = false;
			}
		}

		/// <summary>
		/// Disposes the drawing object of a node
		/// </summary>
		/// <param name="node">The node</param>
		/// <param name="drawingObject">The drawing object</param>
		private void DisposeDrawingObject(INode node, DrawingObject drawingObject)
		{
			// remove the visual objects
			for (int visualObjectIndex = 0; visualObjectIndex < drawingObject.VisualObjects.Count; visualObjectIndex++)
			{
				IVisualObject visualObject = drawingObject.VisualObjects[visualObjectIndex];
				m_drawingDevice.RemoveVisualObjectFromParent(visualObject, null);
			}

			// dispose the drawing object	
			drawingObject.Dispose();
		}

		/// <summary>
		/// Updates a drawing object
		/// </summary>
		/// <param name="drawingObject">The drawing object</param>
		/// <param name="node">The node</param>
		private void UpdateDrawingObject(DrawingObject drawingObject, INode node)
		{
			// check if a reset needs to occur
			bool mustResetNow = false;
			// A MustResetObject flag on the stored node forces a time reset even when the
			// ancestors do not require one. The flag is cleared so the reset happens only once.
			if (drawingObject.DrawingNode != null && (drawingObject.DrawingNode.TempFlags & TempNodeFlags.MustResetObject) != 0)
			{
				// reset the object
				mustResetNow = true;

				// reset the flag
				drawingObject.DrawingNode.TempFlags &= ~TempNodeFlags.MustResetObject;
			}

			// update
			bool isResetRequired = m_mustResetStack.Peek();
			// Nodes that become visible again, or that are reset, restart their node time at the
			// current stamp. All other nodes advance it from their previous stamp.
			if (!drawingObject.IsVisible || isResetRequired || mustResetNow)
			{
				drawingObject.IsVisible = true;
				drawingObject.ResetTime(m_timeStamp);
			}
			else
			{
				drawingObject.UpdateTime(m_timeStamp);
			}

			// update all visual objects
			for (int visualObjectIndex = 0; visualObjectIndex < drawingObject.VisualObjects.Count; visualObjectIndex++)
			{
				IVisualObject visualObject = drawingObject.VisualObjects[visualObjectIndex];
				if (visualObject != null)
				{
					// update the z order of the visual object
					visualObject.ZOrder = node.ZOrder;
				}
			}
		}

		/// <summary>
		/// Hides a node if the node isn't visible
		/// at the current time. Short version of GetDrawingObjectAndHideNodeIfRequired()
		/// </summary>
		/// <param name="node">The node</param>
		/// <returns>True if the node was hidden</returns>
		private bool HideNodeIfRequired(INode node)
		{
			DrawingObject drawingObject = null;
			return GetDrawingObjectAndHideNodeIfRequired(node, out drawingObject, true);
		}

		/// <summary>
		/// Hides a node if the node isn't visible
		/// at the current time
		/// </summary>
		/// <param name="node">The node</param>
		/// <param name="drawingObject">The drawing object</param>
		/// <returns>True if the node was hidden</returns>
		private bool GetDrawingObjectAndHideNodeIfRequired(INode node, out DrawingObject drawingObject)
		{
			return GetDrawingObjectAndHideNodeIfRequired(node, out drawingObject, true);
		}

		/// <summary>
		/// Hides a node if the node isn't visible
		/// at the current time
		/// </summary>
		/// <param name="node">The node</param>
		/// <param name="drawingObject">The drawing object</param>
		/// <param name="tryGet">Must be true; the drawing object is looked up in the map</param>
		/// <returns>True if the node was hidden</returns>
		private bool GetDrawingObjectAndHideNodeIfRequired(INode node, out DrawingObject drawingObject, bool tryGet)
		{
			// get the drawing object
			if (tryGet)
			{
				m_drawingObjectMap.TryGetValue(node.Id, out drawingObject);
			}
			else
			{
				throw new MediaComponentException("DrawingVisitor.GetDrawingObjectAndHideNodeIfRequired: tryGet == false");
			}

			// check visible flag
			if (!node.IsVisible)
			{
				HideNode(node, drawingObject);
				return true;
			}

			// check time
			long timeOffset = 0;
			DataTime timePeek = PeekTimeWithUndefinedTime2();
			// The visibility window is half-open: a node shows while Start <= time < End. With
			// timeOffset at 0, a node whose End equals the current time is already hidden, and one
			// whose Start equals it is already shown.
			long drawingVisitorTime1 = timePeek.Time - timeOffset; // what includes the NodeTime offset!!!
			long drawingVisitorTime2 = timePeek.Time + timeOffset; // what includes the NodeTime offset!!!
			if (drawingVisitorTime1 >= node.End || drawingVisitorTime2 < node.Start)
			{
				HideNode(node, drawingObject);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Recursive function to collect node ids
		/// </summary>
		/// <param name="node">The node</param>
		/// <param name="drawingObjectMap">A dictionary of drawing objects</param>
		/// <remarks>The dictionary is filled with key = id, value = null</remarks>
		private void CollectNodeIds(INode node, Dictionary<string, DrawingObject> drawingObjectMap)
		{
			// handle proxy nodes
			if (node is IProxyNode)
			{
				IProxyNode proxyNode = node as IProxyNode;
				if (proxyNode.Node != null)
				{
					CollectNodeIds(proxyNode.Node, drawingObjectMap);
				}
				return;
			}

			// add the node id
			drawingObjectMap[node.Id] = null;

			// add child ids
			if (node is IGroup)
			{
				IGroup group = node as IGroup;
				for (int childIndex = 0; childIndex < group.ChildCount; childIndex++)
				{
					INode child = group.Children[childIndex];
					CollectNodeIds(child, drawingObjectMap);
				}
			}
		}

		/// <summary>
		/// Removes all drawing objects that correspond to unreferenced nodes
		/// </summary>
		/// <param name="drawingDocument">The drawing document</param>
		private void DisposeUnreferencedDrawingObjects(IDocument drawingDocument)
		{
			// collect referenced node ids
			Dictionary<string, DrawingObject> referencedDrawingObjectMap = new Dictionary<string, DrawingObject>();
			// Only the keys are used; every value stays null. The ids of proxy nodes themselves
			// are not collected, only the ids of the nodes they point to.
			CollectNodeIds(drawingDocument, referencedDrawingObjectMap);

			// remove unreferenced nodes
			List<string> idList = new List<string>();
			foreach (var item in m_drawingObjectMap)
			{
				DrawingObject drawingObject = item.Value;
				string id = item.Key;
				// The document's own id is collected too, so the root drawing object survives this
				// pass.
				if (!referencedDrawingObjectMap.ContainsKey(id))
				{
					// remove the visual objects
					for (int visualObjectIndex = 0; visualObjectIndex < drawingObject.VisualObjects.Count; visualObjectIndex++)
					{
						IVisualObject visualObject = drawingObject.VisualObjects[visualObjectIndex];
						m_drawingDevice.RemoveVisualObjectFromParent(visualObject, null);
					}

					// remove the drawing object
					drawingObject.Dispose();
					idList.Add(id);
				}
			}
			foreach (string id in idList)
			{
				// Keys are removed after the enumeration, because a Dictionary cannot be modified
				// while it is being enumerated.
				m_drawingObjectMap.Remove(id);
			}
		}

		/// <summary>
		/// Removes all drawing objects that are outdated
		/// </summary>
		private void DisposeOutdatedDrawingObjects()
		{
			List<string> idList = new List<string>();
			// Objects not drawn during the last 0.2 s of wall-clock time count as outdated. Both
			// m_timeStamp and the drawing object timestamps are in DateTime ticks, so this cutoff
			// is compared in the same units.
			long timeStampPast = m_timeStamp - Renmevik.Common.TimeConversion.SecondsToReferenceTime(0.2);
			foreach (var item in m_drawingObjectMap)
			{
				DrawingObject drawingObject = item.Value;
				string id = item.Key;
				long drawingObjectTimeStamp = drawingObject.TimeStamp;
				INode drawingObjectNode = drawingObject.DrawingNode;
				if (drawingObjectTimeStamp < timeStampPast && IsDrawingObjectDisposable(drawingObjectNode))
				{
					// remove the visual objects
					for (int visualObjectIndex = 0; visualObjectIndex < drawingObject.VisualObjects.Count; visualObjectIndex++)
					{
						IVisualObject visualObject = drawingObject.VisualObjects[visualObjectIndex];
						m_drawingDevice.RemoveVisualObjectFromParent(visualObject, null);
					}

					// remove the drawing object
					drawingObject.Dispose();
					idList.Add(id);
				}
			}
			foreach (string id in idList)
			{
				// Removal happens after the enumeration for the same reason as in
				// DisposeUnreferencedDrawingObjects.
				m_drawingObjectMap.Remove(id);
			}
		}

		/// <summary>
		/// Returns true if the drawing object can be disposed after its use
		/// </summary>
		/// <param name="node">The node</param>
		/// <returns>True if the drawing object can be disposed</returns>
		private bool IsDrawingObjectDisposable(INode node)
		{
			// only image nodes are disposed when outdated
			if (node is IImageNode)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Updates a visual object
		/// </summary>
		/// <param name="visualObject">The visual object</param>
		/// <param name="updateId">The update id</param>
		private void UpdateVisualObject(IVisualObject visualObject, long updateId)
		{
			if (visualObject != null)
			{
				// Node update ids are long; a visual object keeps the low part, which is enough to
				// tell one update from the next.
				visualObject.Update((int)updateId);
			}
		}

		/// <summary>
		/// Determines a list of all active children (binary search)
		/// </summary>
		/// <param name="sectionGroup">The section group</param>
		/// <param name="position">The position</param>
		/// <param name="activeChildren">A list of active children</param>
		private void FindActiveChildren(ISectionGroup sectionGroup, long position, List<INode> activeChildren)
		{
			// binary search
			int lo = 0;
			// Binary search on Start. It assumes the children are sorted by Start. If no Start
			// matches exactly, lo - 1 is the last child whose Start is below the position. For
			// example, with starts [0, 10, 20] and position 15, i0 becomes 1.
			int hi = sectionGroup.ChildCount - 1;
			int i0 = -1;
			while (lo <= hi)
			{
				int mid = (lo + hi) / 2;
				INode node = sectionGroup.Children[mid];
				if (position < node.Start)
				{
					hi = mid - 1;
				}
				else if (position > node.Start)
				{
					lo = mid + 1;
				}
				else
				{
					i0 = mid;
					break;
				}
			}
			if (i0 < 0)
			{
				i0 = lo - 1;
			}
			// The position lies before the first child's Start, so no child can be active.
			if (i0 < 0)
				return;

			// move the index back to the first node that includes the position
			// this is needed since nodes may overlap
			while (i0 > 0 && position >= sectionGroup.Children[i0 - 1].Start && position < sectionGroup.Children[i0 - 1].End)
			{
				i0--;
			}

			// add all nodes after index0 that include the position
			for (int i = i0; i < sectionGroup.Children.Count; i++)
			{
				INode node = sectionGroup.Children[i];
				// The scan stops at the first child that does not contain the position. Active
				// children after a gap are not collected.
				if (position < node.Start || position >= node.End)
				{
					break;
				}
				activeChildren.Add(node);
			}
		}

		/// <summary>
		/// Draws an arrow head if required
		/// </summary>
		/// <param name="p">The head corrdinates</param>
		/// <param name="dir">The direction</param>
		/// <param name="arrowAttribute">The parameters of the arrow head</param>
		/// <param name="lineAttribute">The parameters of the surrounding line</param>
		/// <param name="arrowHeadVO">The visual object for drawing the head</param>
		/// <returns>A stroke coordinate</returns>
		private Vector2 DrawArrowHead(Vector2 p, Vector2 dir, ArrowAttribute arrowAttribute, LineAttribute lineAttribute, IShapeVisualObject arrowHeadVO)
		{
			if (arrowAttribute.ArrowType == ArrowTypeEnum.Arrow)
			{
				List<Vector2> arrowPoints = g_vector2ListPool.RequestObject();
				var dirNorm = dir.Normalized();
				var orthoDir = new Vector2(-dirNorm.Y, dirNorm.X);
				// The head tip lies RelativeHeadPosition * Size.X beyond p, and the base centre
				// lies the rest of Size.X behind p. For example, with 0.5 and Size.X 2, the tip is
				// at p + dir and the base at p - dir.
				var headPoint0 = p + dirNorm * arrowAttribute.RelativeHeadPosition * arrowAttribute.Size.X;
				var centerPoint = p - dirNorm * (1.0 - arrowAttribute.RelativeHeadPosition) * arrowAttribute.Size.X;
				var arrowPoint0 = centerPoint + orthoDir * (arrowAttribute.Size.Y * 0.5);
				var arrowPoint1 = centerPoint - orthoDir * (arrowAttribute.Size.Y * 0.5);
				// The outline is closed by repeating the base centre, and it is filled with the
				// line's colour.
				arrowPoints.Add(centerPoint);
				arrowPoints.Add(arrowPoint1);
				arrowPoints.Add(headPoint0);
				arrowPoints.Add(arrowPoint0);
				arrowPoints.Add(centerPoint);
				FillAttribute arrowFillAttribute = FillAttribute.CreateFromLineAttribute(lineAttribute);
				m_drawingDevice.DrawPolyline(arrowHeadVO, arrowPoints, null, arrowFillAttribute, false);

				arrowPoints.Clear();
				g_vector2ListPool.ReleaseObject(arrowPoints);
				// The stroke ends 20% of the way from the base to the tip, so it disappears under
				// the filled head. In the example above it ends at p - 0.6 * dir.
				return centerPoint + (headPoint0 - centerPoint) * 0.2;
			}
			else
			{
				// Without a polyline arrow, the head object is hidden and the stroke runs to p.
				m_drawingDevice.HideVisualObject(arrowHeadVO);
				return p;
			}
		}

		/// <summary>
		/// Returns an interpolated line attribute at the given time
		/// or null if the visitor shouldn't draw
		/// </summary>
		/// <param name="shape">The shape</param>
		/// <param name="time">The time</param>
		/// <returns>A line attribute or null</returns>
		private LineAttribute GetLineAttribute(IShape shape, DataTime time)
		{
			LineAttribute lineAttribute = null;
			if (shape.LineAttributeData != null)
			{
				lineAttribute = shape.LineAttributeData.GetValue(time);
			}
			if (lineAttribute == null)
			{
				lineAttribute = shape.LineAttribute;
			}
			if (lineAttribute == null)
				return null;

			// make selections more visible by drawing a transparency
			INode tempNode = shape;
			// The walk goes up through ancestors that carry
			// DisallowMoveBetweenDocumentAndClipboard. The first node without the flag, or the top
			// node, decides the selection highlight.
			while (tempNode != null && (tempNode.IsFlagSet(NodeFlags.DisallowMoveBetweenDocumentAndClipboard) && tempNode.Parent != null))
			{
				tempNode = tempNode.Parent;
			}
			if (tempNode.IsSelected)
			{
				// Flagged text nodes inside a selected owner get no line attribute, so their
				// outline is not drawn.
				if (shape.IsFlagSet(NodeFlags.DisallowMoveBetweenDocumentAndClipboard) && shape is ITextNode)
					return null;

				lineAttribute = lineAttribute.Clone();
				lineAttribute.Stroke = new SolidColorBrush(new Color(1, 1, 1, 0.5));
				// A zero-width stroke is given a thin width so the selection highlight stays
				// visible.
				if (lineAttribute.StrokeThickness == 0)
				{
					lineAttribute.StrokeThickness = 0.05;
				}
			}
			else if (ColorHelper.IsDynamicSolidColorBrush(lineAttribute.Stroke))
			{
				// A dynamic brush is resolved to a solid colour at this time. It is read from
				// the attribute resolved above, which may be the animated one.
				var colorDouble = ColorHelper.GetColorDouble(lineAttribute.Stroke, time);
				var strokeThickness = lineAttribute.StrokeThickness;
				lineAttribute = new LineAttribute();
				lineAttribute.Stroke = new SolidColorBrush(new Color(colorDouble.R, colorDouble.G, colorDouble.B, colorDouble.A));
				lineAttribute.StrokeThickness = strokeThickness;
			}
			return lineAttribute;
		}

		/// <summary>
		/// Gets an interpolated fill attribute at the given time
		/// or null if the visitor shouldn't draw
		/// </summary>
		/// <param name="shape">The shape</param>
		/// <param name="time">The time</param>
		/// <returns>A fill attribute or null</returns>
		private FillAttribute GetFillAttribute(IShape shape, DataTime time)
		{
			FillAttribute fillAttribute = null;
			// The animated value wins over the static attribute. The result may still be null.
			if (shape.FillAttributeData != null)
			{
				fillAttribute = shape.FillAttributeData.GetValue(time);
			}
			if (fillAttribute == null)
			{
				fillAttribute = shape.FillAttribute;
			}
			return fillAttribute;
		}

		/// <summary>
		/// Gets an interpolated text attribute at the given time
		/// or null if the visitor shouldn't draw
		/// </summary>
		/// <param name="shape">The shape</param>
		/// <param name="time">The time</param>
		/// <returns>A text attribute or null</returns>
		private TextAttribute GetTextAttribute(ITextNode shape, DataTime time)
		{
			TextAttribute textAttribute = null;
			if (shape.TextAttributeData != null)
			{
				textAttribute = shape.TextAttributeData.GetValue(time);
			}
			if (textAttribute == null)
			{
				textAttribute = shape.TextAttribute;
			}
			return textAttribute;
		}

		/// <summary>
		/// Peeks the base time and adds the node time of the provided drawing object
		/// </summary>
		/// <param name="drawingObject">The drawing object</param>
		/// <returns>A time</returns>
		private DataTime PeekTime(DrawingObject drawingObject)
		{
			// get the base stream position
			long timeBaseValue = this.m_timeStack.Peek();
			// construct the time
			long nodeTimeValue = long.MinValue;
			// long.MinValue means no override. When an override is set it wins over each drawing
			// object's own node time.
			if (m_nodeTimeOverride != long.MinValue)
			{
				nodeTimeValue = m_nodeTimeOverride;
			}
			else if (drawingObject != null)
			{
				// Without an override and without a drawing object, the node time stays
				// long.MinValue.
				nodeTimeValue = drawingObject.NodeTime;
			}
			return new DataTime(timeBaseValue, nodeTimeValue);
		}
		#endregion
		#region Members
		private IDrawingDevice m_drawingDevice;
		private IVisualObjectFactory m_visualObjectFactory;
		private List<ITimelineObject> m_timelineObjects;
		private Dictionary<string, DrawingObject> m_drawingObjectMap;
		private List<INode> m_activeSections;
		private bool m_isActiveSectionsDirty;
		private Stack<bool> m_mustResetStack;
		private Stack<IProxyNode> m_proxyNodeStack;
		private List<IVideoNode> m_hiddenVideoNodes;
		private long m_timeStamp;
		private bool m_mayModifyDrawingNodes;
		private bool m_mayDisposeUnreferencedDrawingObjects;
		private bool m_mayDisposeOutdatedDrawingObjects;
		private long m_nodeTimeOverride;
		private bool m_isPreviewImageEnabled;
		private long m_dataStart;
		/// <summary>
		/// One static pool is shared by all visitor instances. A list taken from it must be cleared
		/// and released before the method returns.
		/// </summary>
		private static ObjectPool<List<Vector2>> g_vector2ListPool = new ObjectPool<List<Vector2>>(false);
		#endregion
	}
}
