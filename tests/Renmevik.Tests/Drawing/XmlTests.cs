/*
 * Checks that drawing documents survive an XML round trip. XMLDumper.DumpToString writes the
 * document to a string, ReadDump reads it back through XMLDeserializer, and the copy is compared
 * field by field. Further tests cover the temporary-property flag, the computed-data flag, and
 * malformed input raising XMLDeserializeException.
 */
using System.IO;
using System.Xml;
using Renmevik.Math;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;
using Xunit;

namespace Renmevik.Tests.ModelDrawing
{
    public class XmlTests
    {
        /// <summary>
        /// Expects the XML wrapped in one doc element. It consumes that start tag, lets the
        /// deserializer fill a new Document from the content, and then requires the matching end
        /// tag. The malformed inputs below keep this wrapper, so any failure comes from the
        /// content.
        /// </summary>
        static Document ReadDump(string xml)
        {
            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
                reader.ReadStartElement("doc");
                var doc = new Document();
                new XMLDeserializer(reader).Read(doc);
                reader.ReadEndElement();
                return doc;
            }
        }

        [Fact]
        public void ADumpedDocumentReadsBackWithItsNodesDataAndAttributes()
        {
            var doc = new Document { ViewBox = new Rect2(0, 0, 16, 9) };
            var frame = new Frame { Start = 10, End = 90, ViewPort = new Rect2ConstData(new Rect2(0, 0, 8, 4)) };
            var line = new Line(new Vector2(1, 2), new Vector2(3.5, -4));
            line.LineAttribute = new LineAttribute { StrokeThickness = 0.25, Stroke = new DashColorBrush(new Color(1, 0, 0, 1), new Color(0, 0, 1, 0.5)) };
            line.EndArrowAttribute.ArrowType = ArrowTypeEnum.Arrow;
            var text = new TextNode("hello", new Vector2(5, 6)) { TextAttribute = new TextAttribute { Size = 3, FontWeight = FontWeight.Bold, Stroke = new SolidColorBrush(new Color(0.5, 0.5, 0.5, 1)) } };
            text.SetFlags(NodeFlags.DrawTextBackground);
            var polyline = new Polyline();
            polyline.Points.Add(new Vector2ConstData(new Vector2(7, 8)));
            var measure = new Measure(new Vector2(0, 0), new Vector2(1, 0)) { IsReference = true, Length = 2.5, Unit = LengthUnit.Foot };
            doc.AddChild(frame);
            frame.AddChild(line);
            frame.AddChild(new ProxyNode(text));
            doc.AddChild(polyline);
            doc.AddChild(measure);
            doc.AddChild(new VideoNode { MediaPath = "a.mp4", CueIn = 5, IsEnabled = false });

            // As the later tests show, the false flag leaves temporary properties out, and the
            // true flag makes computed data an error rather than dropping it.
            var copy = ReadDump(XMLDumper.DumpToString(doc, false, true));

            Assert.Equal(doc.ViewBox, copy.ViewBox);
            // Children come back in the order they were added, so they can be reached by index.
            var copyFrame = Assert.IsType<Frame>(copy.Children[0]);
            Assert.Equal(frame.Id, copyFrame.Id);
            Assert.Equal(90, copyFrame.End);
            Assert.Equal(new Rect2(0, 0, 8, 4), copyFrame.ViewPort.GetValue(DataTime.Zero));
            var copyLine = Assert.IsType<Line>(copyFrame.Children[0]);
            // Parent links are rebuilt on reading, not just the child lists.
            Assert.Same(copyFrame, copyLine.Parent);
            Assert.Equal(new Vector2(3.5, -4), copyLine.P1.GetValue(DataTime.Zero));
            Assert.Equal(0.25, copyLine.LineAttribute.StrokeThickness);
            var dash = Assert.IsType<DashColorBrush>(copyLine.LineAttribute.Stroke);
            Assert.Equal(0.5, dash.Color1.A.GetValue(DataTime.Zero));
            Assert.Equal(ArrowTypeEnum.Arrow, copyLine.EndArrowAttribute.ArrowType);
            // The text node comes back still wrapped in a proxy node, in the frame's second slot.
            var copyText = Assert.IsType<TextNode>(Assert.IsType<ProxyNode>(copyFrame.Children[1]).Node);
            Assert.Equal("hello", copyText.Text.GetValue(DataTime.Zero));
            Assert.Equal(FontWeight.Bold, copyText.TextAttribute.FontWeight);
            Assert.True(copyText.IsFlagSet(NodeFlags.DrawTextBackground));
            Assert.Equal(new Vector2(7, 8), Assert.IsType<Polyline>(copy.Children[1]).Points[0].GetValue(DataTime.Zero));
            var copyMeasure = Assert.IsType<Measure>(copy.Children[2]);
            Assert.True(copyMeasure.IsReference);
            Assert.Equal(LengthUnit.Foot, copyMeasure.Unit);
            var copyVideo = Assert.IsType<VideoNode>(copy.Children[3]);
            Assert.Equal("a.mp4", copyVideo.MediaPath);
            Assert.False(copyVideo.IsEnabled);
        }

        [Fact]
        public void TemporaryPropertiesAreWrittenOnlyWhenAskedFor()
        {
            var doc = new Document();
            doc.AddChild(new Rectangle { IsSelected = true, TempName = "tmp" });

            // Without the temporary flag, TempName is not written, so it reads back as null.
            Assert.Null(Assert.IsType<Rectangle>(ReadDump(XMLDumper.DumpToString(doc, false, true)).Children[0]).TempName);
            // With the flag set, both the temp name and the selection state come back.
            var withTemp = Assert.IsType<Rectangle>(ReadDump(XMLDumper.DumpToString(doc, true, true)).Children[0]);
            Assert.Equal("tmp", withTemp.TempName);
            Assert.True(withTemp.IsSelected);
        }

        [Fact]
        public void ComputedDataIsLeftOutOrRefusedAsAsked()
        {
            var doc = new Document();
            // Opacity is computed by a function, which has no form the dumper can write as a
            // value.
            doc.AddChild(new Rectangle { Opacity = new DoubleExpressionData(t => 0.5) });

            // The refusing flag makes dumping throw rather than silently lose the opacity.
            Assert.Throws<DrawingException>(() => XMLDumper.DumpToString(doc, false, true));
            var copy = Assert.IsType<Rectangle>(ReadDump(XMLDumper.DumpToString(doc, false, false)).Children[0]);
            // With refusal off, the opacity is left out and reads back as null.
            Assert.Null(copy.Opacity);
        }

        /// <summary>
        /// The four cases are: a Group where a Document is expected, an unknown element among the
        /// children, a Start attribute that is not a number, and an unknown element inside a Line.
        /// </summary>
        [Theory]
        [InlineData("<doc><Group/></doc>")]
        [InlineData("<doc><Document><Children><Nothing/></Children></Document></doc>")]
        [InlineData("<doc><Document><Children><Line Start=\"x\"/></Children></Document></doc>")]
        [InlineData("<doc><Document><Children><Line><Unknown/></Line></Children></Document></doc>")]
        public void MalformedDocumentsThrowXMLDeserializeException(string xml)
        {
            Assert.Throws<XMLDeserializeException>(() => ReadDump(xml));
        }
    }
}
