/*
 * Exercises the drawing model's visitors by building small node trees, sending a visitor through
 * Document.Accept, and then checking the nodes or what the visitor collected. BuildScene supplies
 * a document, frame, group and rectangle. In it the frame shows a 10-unit view box in a 100-unit
 * port, so positions and offsets given in port space shrink tenfold inside the frame. Small nested
 * classes implement the callback, buffered-data, stream, resource and property-update interfaces
 * and record what the visitors do to them. Each test builds its own tree, so no state passes
 * between tests.
 */
using System.Collections.Generic;
using Renmevik.Math;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;
using Xunit;

namespace Renmevik.Tests.ModelDrawing
{
    public class VisitorTests
    {
        /// <summary>
        /// Wraps the four coordinates as constant rectangle data, the form Frame's ViewPort and
        /// ViewBox are given in here.
        /// </summary>
        static Rect2ConstData R(double x0, double y0, double x1, double y1)
        {
            return new Rect2ConstData(new Rect2(new Vector2(x0, y0), new Vector2(x1, y1)));
        }

        /// <summary>
        /// A document with a frame showing the box 0..10 in the port 0..100, holding a group
        /// starting at 1000 with a rectangle (1,1)-(3,3).
        /// </summary>
        static (Document doc, Frame frame, Group group, Rectangle rect) BuildScene()
        {
            var doc = new Document();
            var frame = new Frame { ViewPort = R(0, 0, 100, 100), ViewBox = R(0, 0, 10, 10) };
            var group = new Group { Start = 1000, End = 2000 };
            var rect = new Rectangle(new Vector2(1, 1), new Vector2(3, 3));
            doc.AddChild(frame);
            frame.AddChild(group);
            group.AddChild(rect);
            return (doc, frame, group, rect);
        }

        /// <summary>
        /// Runs a HitTestVisitor at the given time and port position with a tolerance of 0.1 and
        /// null for the remaining argument. It returns a fresh list holding every node the visitor
        /// reported.
        /// </summary>
        static NodeList HitTest(Document doc, long time, double x, double y)
        {
            var hits = new NodeList();
            doc.Accept(new HitTestVisitor(time, new Vector2(x, y), 0.1, null, hits));
            return hits;
        }

        [Fact]
        public void HitTestMapsThePositionThroughFramesAndSkipsHiddenAndTemporaryNodes()
        {
            var s = BuildScene();
            // The port point (20,20) is divided by ten through the frame to (2,2), inside the
            // rectangle (1,1)-(3,3), so only the rectangle is hit. (40,40) maps to (4,4), outside
            // it, so nothing is hit.
            Assert.Same(s.rect, Assert.Single(HitTest(s.doc, 1500, 20, 20)));
            Assert.Empty(HitTest(s.doc, 1500, 40, 40));
            // outside the group's time span
            Assert.Empty(HitTest(s.doc, 2500, 20, 20));
            // Marking the rectangle temporary must drop it from the results, even at the time and
            // position that hit it a moment earlier.
            s.rect.TempFlags |= TempNodeFlags.Temporary;
            Assert.Empty(HitTest(s.doc, 1500, 20, 20));
        }

        /// <summary>
        /// Each row gives a shape, a point in document space and whether the hit test reports the
        /// shape; no frame wraps these shapes. For the line, (5,0.55) lies 0.55 off the segment,
        /// within 0.1 + 0.5 = 0.6, while (10.7,0) lies 0.7 past its end. For the angle, (0,7) is on
        /// the arm to (0,10), while (3,3) lies between the arms. For the text, the box spans 2..5
        /// by 2..3, so (4.5,3) is on its edge, while (4.5,3.2) is 0.2 beyond it, more than the 0.1
        /// tolerance.
        /// </summary>
        public static TheoryData<INode, double, double, bool> StrokeHits => new TheoryData<INode, double, double, bool>
        {
            // a line: within the tolerance (0.1) plus half its stroke (0.5) of the segment
            { new Line(new Vector2(0, 0), new Vector2(10, 0)) { LineAttribute = new LineAttribute { StrokeThickness = 1 } }, 5, 0.55, true },
            { new Line(new Vector2(0, 0), new Vector2(10, 0)) { LineAttribute = new LineAttribute { StrokeThickness = 1 } }, 10.7, 0, false },
            // an ellipse: inside its outline grown by the tolerance
            { new Ellipse(new Vector2(0, 0), new Vector2(4, 2)), 0, 2.05, true },
            { new Ellipse(new Vector2(0, 0), new Vector2(4, 2)), 3, 2, false },
            // an angle: along either arm, not between them
            { new Angle(new Vector2(0, 0), new Vector2(10, 0), new Vector2(0, 10)), 0, 7, true },
            { new Angle(new Vector2(0, 0), new Vector2(10, 0), new Vector2(0, 10)), 3, 3, false },
            // a text: inside the box of its text box size
            { new TextNode("a", new Vector2(2, 2)) { TextBoxSize = new Vector2ConstData(new Vector2(3, 1)) }, 4.5, 3, true },
            { new TextNode("a", new Vector2(2, 2)) { TextBoxSize = new Vector2ConstData(new Vector2(3, 1)) }, 4.5, 3.2, false },
        };

        [Theory]
        [MemberData(nameof(StrokeHits))]
        public void HitTestFindsAShapeAlongItsStrokeOrInsideItsArea(INode shape, double x, double y, bool hit)
        {
            // The shape is a direct child of the document, so the point is tested without any
            // frame mapping, at time 0.
            var doc = new Document();
            doc.AddChild(shape);
            // Contains is used rather than Single, so the check holds even if the document node
            // itself were also reported.
            Assert.Equal(hit, HitTest(doc, 0, x, y).Contains(shape));
        }

        [Fact]
        public void MoveVisitorMovesSelectedNodesOnlyAndScalesTheOffsetIntoFrames()
        {
            var s = BuildScene();
            var other = new Line(new Vector2(0, 0), new Vector2(1, 0));
            s.group.AddChild(other);
            // The frame and group are selected along with the rectangle. The expected positions
            // still show the rectangle moved once, not once per selected ancestor.
            s.frame.IsSelected = s.group.IsSelected = s.rect.IsSelected = true;

            // Moves by the port offset (10,20) at time 0, with no custom callback.
            s.doc.Accept(new MoveVisitor(new Vector2(10, 20), 0, null));

            // Inside the frame the offset shrinks tenfold to (1,2), so (1,1) becomes (2,3) and
            // (3,3) becomes (4,5).
            Assert.Equal(new Vector2(2, 3), s.rect.P0.GetValue(DataTime.Zero));
            Assert.Equal(new Vector2(4, 5), s.rect.P1.GetValue(DataTime.Zero));
            // The line in the same group was not selected, so it keeps its start point.
            Assert.Equal(new Vector2(0, 0), other.P0.GetValue(DataTime.Zero));
            // One move counts as one update of the rectangle.
            Assert.Equal(1, s.rect.UpdateId);
        }

        /// <summary>
        /// Claims every node it is handed by returning true, and records each one in order.
        /// </summary>
        class Callback : ICustomMoveCallback
        {
            public List<INode> Moved = new List<INode>();
            public bool MoveNode(INode node, DataTime time, Vector2 offset) { Moved.Add(node); return true; }
        }

        [Fact]
        public void MoveVisitorLeavesNodesToACallbackThatHandlesThemAndShiftsTransformableGroups()
        {
            var doc = new Document();
            var measure = new Measure(new Vector2(0, 0), new Vector2(1, 1)) { IsSelected = true };
            var tg = new TransformableGroup { IsSelected = true };
            tg.AddChild(new Line());
            doc.AddChild(measure);
            doc.AddChild(tg);
            var callback = new Callback();

            // The offset (5,5) is applied at time 0, with no frame, so it is not scaled.
            doc.Accept(new MoveVisitor(new Vector2(5, 5), 0, callback));

            // Only the measure reaches the callback; neither the transformable group nor its line
            // does.
            Assert.Same(measure, Assert.Single(callback.Moved));
            // Because the callback returned true, the measure's own point is left where it was.
            Assert.Equal(new Vector2(0, 0), measure.P0.GetValue(DataTime.Zero));
            // The transformable group is moved by shifting its translation rather than its
            // children's data.
            Assert.Equal(new Vector2(5, 5), tg.Translation.GetValue(DataTime.Zero));
            // The resulting matrix is a pure shift: (2,3) + (5,5) = (7,8).
            Assert.Equal(new Vector2(7, 8), new Vector2(2, 3) * tg.GetTransformMatrix(DataTime.Zero));
        }

        [Fact]
        public void NodeListerListsGroupsBeforeTheirChildren()
        {
            var s = BuildScene();
            var lister = new NodeListerVisitor();
            s.doc.Accept(lister);
            // The expected order is pre-order: each container appears before what it holds, down
            // to the rectangle.
            Assert.Equal(new INode[] { s.doc, s.frame, s.group, s.rect }, lister.Nodes);
        }

        [Fact]
        public void MeasuresAreFoundAndScaledFromTheReference()
        {
            var doc = new Document();
            // The reference spans 100 drawing units and stands for 2 yards.
            var reference = new Measure(new Vector2(0, 0), new Vector2(100, 0)) { IsReference = true, Length = 2, Unit = LengthUnit.Yard };
            var other = new Measure(new Vector2(0, 0), new Vector2(0, 50));
            var group = new Group();
            group.AddChild(other);
            doc.AddChild(group);
            doc.AddChild(reference);

            // The true search returns the reference measure. The false search reaches the measure
            // nested inside the group, so the search descends into groups.
            var find = new FindMeasureVisitor(true);
            doc.Accept(find);
            Assert.Same(reference, find.FoundMeasure);
            var findOther = new FindMeasureVisitor(false);
            doc.Accept(findOther);
            Assert.Same(other, findOther.FoundMeasure);

            // The other measure spans 50 units, so its length is 50 / 100 × 2 = 1, in the
            // reference's unit.
            doc.Accept(new UpdateNonReferenceMeasuresVisitor(reference, DataTime.Zero));
            Assert.Equal(1.0, other.Length, 9);
            Assert.Equal(LengthUnit.Yard, other.Unit);
        }

        /// <summary>
        /// Sums every offset delta it receives, so the test can check the total that reached it.
        /// </summary>
        class BufferedPoint : IData<Vector2>, IBufferedData
        {
            public long Offset;
            public Vector2 GetValue(DataTime time) { return new Vector2(0, 0); }
            public void ModifyOffset(long delta) { Offset += delta; }
        }

        [Fact]
        public void TimeOffsetReachesBufferedDataInNodesAndBrushes()
        {
            var doc = new Document();
            var line = new Line();
            var point = new BufferedPoint();
            line.P0 = point;
            var channel = new BufferedChannel();
            // The same channel object fills all four colour components, so each visit reaches it
            // four times.
            line.LineAttribute = new LineAttribute { Stroke = new SolidColorBrush(new Color(channel, channel, channel, channel)) };
            doc.AddChild(line);

            // The two shifts net to +200: 300 − 100.
            doc.Accept(new ModifyTimeOffsetVisitor(300));
            doc.Accept(new ModifyTimeOffsetVisitor(-100));

            Assert.Equal(200, point.Offset);
            // The brush's channel collects 4 × 200 = 800, one share per component.
            Assert.Equal(800, channel.Offset); // four channels
        }

        class BufferedChannel : IData<double>, IBufferedData
        {
            public long Offset;
            public double GetValue(DataTime time) { return 1; }
            public void ModifyOffset(long delta) { Offset += delta; }
        }

        class StreamData : IData<double>, IDataStreamData
        {
            public string DataStreamId { get; set; }
            public IDataStream DataStream { get; set; }
            public double GetValue(DataTime time) { return 0; }
        }

        /// <summary>
        /// Accepts and ignores every value; it only needs to be identifiable as the bound stream.
        /// </summary>
        class Stream : IDataStream
        {
            public System.Type DataType { get { return typeof(double); } }
            public void AddDataValue(long timestamp, IDataValue value) { }
            public void FreezeAfter(long timestamp) { }
        }

        class Sources : IDataSourceManager
        {
            /// <summary>
            /// GetDataStreamFromTag resolves tags only through this dictionary. TryGetValue leaves
            /// the result null for a tag that is missing.
            /// </summary>
            public Dictionary<string, IDataStream> Streams = new Dictionary<string, IDataStream>();
            public IList<DataSourceInfo> DataSourceInfos { get { return new List<DataSourceInfo>(); } }
            public bool ContainsDataSource(string tag) { return false; }
            public IDataSource GetDataSource(string tag) { return null; }
            public IDataSource CreateDataSource(DataSourceInfo info) { return null; }
            public void RemoveDataSource(IDataSource dataSource) { }
            public IDataStream GetDataStreamFromTag(string tag) { IDataStream s; Streams.TryGetValue(tag, out s); return s; }
            public void ShiftSampleTimes(long offset) { }
        }

        [Fact]
        public void DataStreamDataIsBoundToTheStreamOfItsTag()
        {
            var stream = new Stream();
            var sources = new Sources();
            sources.Streams["hr"] = stream;
            var known = new StreamData { DataStreamId = "hr" };
            var unknown = new StreamData { DataStreamId = "speed" };
            var doc = new Document();
            doc.AddChild(new Rectangle { Opacity = known });
            doc.AddChild(new TextNode { Opacity = unknown });

            // The visitor binds each stream data by looking up its id through the manager. The id
            // with no entry stays unbound, and no exception is expected.
            doc.Accept(new DataStreamDataVisitor(sources));

            Assert.Same(stream, known.DataStream);
            Assert.Null(unknown.DataStream);
        }

        class Resource : IImageResource
        {
            public string Id { get; set; }
            public string Url { get; set; }
            public object Clone() { return MemberwiseClone(); }
        }

        class Resources : IImageResourceManager
        {
            /// <summary>
            /// GetImageResource finds the first resource whose Id matches and returns null when
            /// none does.
            /// </summary>
            public List<IImageResource> List = new List<IImageResource>();
            public IReadOnlyList<IImageResource> ImageResources { get { return List; } }
            public bool ContainsImageResource(IImageResource r) { return List.Contains(r); }
            public void AddImageResource(IImageResource r) { List.Add(r); }
            public void RemoveImageResource(string id) { }
            public void RemoveAll() { List.Clear(); }
            public IImageResource GetImageResource(string id) { return List.Find(r => r.Id == id); }
        }

        [Fact]
        public void ImageResourceVisitorSetsThePathOfKnownResourcesOnly()
        {
            var resources = new Resources();
            resources.AddImageResource(new Resource { Id = "logo", Url = "file:///logo.png" });
            var doc = new Document();
            var known = new ImageNode { ResourceId = "logo" };
            var unknown = new ImageNode { ResourceId = "other", Path = "keep.png" };
            doc.AddChild(known);
            doc.AddChild(unknown);

            // The known image takes the resource's Url as its Path. The image whose resource id is
            // missing keeps the Path it already had.
            doc.Accept(new ImageResourceVisitor(resources));

            Assert.Equal("file:///logo.png", known.Path);
            Assert.Equal("keep.png", unknown.Path);
        }

        /// <summary>
        /// Replaces every Vector2 data it is offered with a constant that is twice the value at
        /// time zero, so a replaced property is easy to recognise.
        /// </summary>
        class FreezePoints : PropertyUpdateVisitor
        {
            protected override IData<Vector2> VisitData(IData<Vector2> data)
            {
                return new Vector2ConstData(data.GetValue(DataTime.Zero) * 2);
            }
        }

        [Fact]
        public void PropertyUpdateVisitorReplacesDataOfPropertiesAndLists()
        {
            var doc = new Document();
            var polyline = new Polyline();
            polyline.Points.Add(new Vector2ConstData(new Vector2(1, 2)));
            var text = new TextNode("a", new Vector2(3, 4));
            doc.AddChild(polyline);
            doc.AddChild(text);

            // Both a data item held in a list (the polyline's points) and a single property (the
            // text's position) must be visited and replaced.
            doc.Accept(new FreezePoints());

            // (1,2) doubles to (2,4), and (3,4) doubles to (6,8).
            Assert.Equal(new Vector2(2, 4), polyline.Points[0].GetValue(DataTime.Zero));
            Assert.Equal(new Vector2(6, 8), text.Position.GetValue(DataTime.Zero));
        }
    }
}
