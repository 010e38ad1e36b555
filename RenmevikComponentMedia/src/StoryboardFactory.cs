/*
 * Builds a ready-to-play storyboard for one media file. It asks the presenter item factory for an
 * empty direct storyboard and fills its drawing document with a tree. The storyboard node holds a
 * storyboard item, which holds a frame containing the video node and an empty drawing group. Every
 * level spans from 0 to the frame-rounded media duration. The view box derived from the media
 * properties is shared by the document, the item, the frame and the video node.
 */
using System;
using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;
using Renmevik.Model.Data;
using Renmevik.Model.Session;
using Renmevik.Library.Base;
using Renmevik.Math;
using Rect2ConstData = Renmevik.Model.Data.Rect2ConstData;
using Frame = Renmevik.Model.Drawing.Frame;
using Group = Renmevik.Model.Drawing.Group;
using StoryboardItem = Renmevik.Model.Drawing.StoryboardItem;
using IStoryboard = Renmevik.Model.Drawing.IStoryboard;

namespace Renmevik.Component.Media
{
    public class StoryboardFactory
    {
        IPresenterItemFactory m_presenterItemFactory;

        public StoryboardFactory(IPresenterItemFactory presenterItemFactory)
        {
            m_presenterItemFactory = presenterItemFactory;
        }

        public IDirectStoryboard CreateDirectStoryboard(string mediaPath, MediaProperties mediaProperties)
        {
            IDirectStoryboard directStoryboard = m_presenterItemFactory.CreateDirectStoryboard(false);
            // The factory's storyboard must already have a first child of type IStoryboard;
            // otherwise the build stops with MediaComponentException.
            if (directStoryboard.DrawingDocument == null || directStoryboard.DrawingDocument.Children.Count == 0)
                throw new MediaComponentException("StoryboardFactory.CreateDirectStoryboard: directStoryboard.DrawingDocument == null || directStoryboard.DrawingDocument.Children.Count == 0");

            IStoryboard storyboardNode = directStoryboard.DrawingDocument.Children[0] as IStoryboard;
            if (storyboardNode == null)
                throw new MediaComponentException("StoryboardFactory.CreateDirectStoryboard: storyboardNode == null");


            storyboardNode.TempName = "storyboardNode";

            // One rectangle from the media size serves as the document view box, the item viewport
            // and view box, the frame viewport and the video destination rectangle, so drawings
            // and video share one coordinate space.
            Rect2 viewBox = ViewBoxHelper.ComputeViewBoxFromMediaProperties(mediaProperties);

            // Viewbox Attribute
            Rect2 documentViewBox = viewBox;
            directStoryboard.DrawingDocument.ViewBox = documentViewBox;
            Rect2 storyboardViewPort = documentViewBox;
            Rect2 storyboardViewBox = viewBox;


            Renmevik.Model.Drawing.IStoryboardItem storyboardItemNode = new StoryboardItem();
            storyboardItemNode.TempName = "storyboardItemNode";
            storyboardItemNode.ViewPort = new Rect2ConstData(storyboardViewPort);
            storyboardItemNode.ViewBox = new Rect2ConstData(storyboardViewBox);

            //VideoFrame included in StoryboardItem
            IFrame videoFrame = new Frame();
            videoFrame.TempName = "videoFrame";
            videoFrame.ViewPort = new Rect2ConstData(storyboardViewBox);
            storyboardItemNode.AddChild(videoFrame);

            //VideoNode included in the VideoFrame
            FrameRate frameRate = new FrameRate(mediaProperties);
            // Floors the duration to a frame boundary at the media's frame rate; this position
            // becomes the CueOut and End of every node below.
            long lastMediaPosition =
                VideoPositionHelper.RoundVideoPosition(mediaProperties.Duration, frameRate, VideoPositionRoundingMode.FloorFrame);

            //Orientation
            VideoOrientationEnum orientation = VideoOrientation.GetVideoOrientationFromTransformedSize(mediaProperties.Width, mediaProperties.Height);

            IVideoNode videoNode = new VideoNode();
            videoNode.TempName = "videoNode";
            videoNode.CueIn = 0;
            videoNode.CueOut = lastMediaPosition;
            videoNode.Start = 0;
            videoNode.End = lastMediaPosition;
            // The node plays the file directly, so no preview or progressive-download paths are
            // set.
            videoNode.IsMedialess = false;
            videoNode.MediaPath = mediaPath;
            videoNode.PreviewPath = null;
            videoNode.PDPreviewPath = null;
            videoNode.DestRect = new Rect2ConstData(viewBox); // This is your standard real size...
            videoNode.FrameRateNumerator = frameRate.Numerator;
            videoNode.FrameRateDenominator = frameRate.Denominator;
            videoNode.FrameType = (int)mediaProperties.FrameType;
            videoNode.PixelAspectRatio = mediaProperties.PixelAspectRatio;
            videoNode.VideoOrientation = VideoOrientation.Convert(orientation);

            // Drawings
            Group drawingGroup = new Group();
            drawingGroup.TempName = "drawingGroup";

            storyboardNode.Start = 0;
            storyboardNode.End = lastMediaPosition;

            storyboardItemNode.Start = 0;
            storyboardItemNode.End = lastMediaPosition;

            videoFrame.Start = 0;
            videoFrame.End = lastMediaPosition;

            videoFrame.AddChild(videoNode);
            videoFrame.AddChild(drawingGroup);


            // The presenter-side item at index 0 of the direct storyboard mirrors the drawing
            // item's span, with CueIn 0 and CueOut equal to the item node's End.
            Renmevik.Model.Presenter.IStoryboardItem storyboardItem = directStoryboard.GetChild(0) as Renmevik.Model.Presenter.IStoryboardItem;
            storyboardItem.CueIn = 0;
            storyboardItem.CueOut = storyboardItemNode.End;
            // The item node joins the storyboard node only after its whole subtree and its timing
            // are set.
            storyboardNode.AddChild(storyboardItemNode);

            return directStoryboard;
        }
    }
}
