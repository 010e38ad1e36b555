/*
 * Checks, without a server, how a scene made by the web presenter factory keeps image resources.
 * Adding a resource adds a device track, and connecting a drawing fills the path of the image node
 * with the same resource id. A second resource with an existing id is rejected. Removing the
 * resource drops the track again.
 */
using System;
using Renmevik.Library.Base;
using Renmevik.Model.Drawing;
using Renmevik.Model.LibraryExtension;
using Renmevik.Model.Presenter;
using Xunit;

namespace Renmevik.Tests.WebPresenter
{
    public class SceneImageResourceTests
    {
        /// <summary>
        /// A minimal image resource: an id and a URL, cloned member by member.
        /// </summary>
        class Resource : IImageResource
        {
            public string Id { get; set; }
            public string Url { get; set; }
            public object Clone() { return MemberwiseClone(); }
        }

        [Fact]
        public void AScenesImageResourcesLiveInItsDeviceTracksAndFeedItsDrawings()
        {
            var factory = new Renmevik.Model.WebPresenter.PresenterItemFactory(null, null, null);
            IPresenterItemScene scene = factory.CreateScene(new SceneBasic { Id = 7, MediaPath = "http://127.0.0.1/v/7.mp4" }, 1, 2, 3, false);
            var drawing = new Renmevik.Model.Drawing.Document();
            var logo = new ImageNode { ResourceId = "logo" };
            drawing.AddChild(logo);

            // The resource is added before the drawing is connected, and the node still receives
            // its URL, so connecting applies resources already present.
            scene.ImageResourceManager.AddImageResource(new Resource { Id = "logo", Url = "http://127.0.0.1/logo.png" });
            scene.ConnectImageResourceManager(drawing);

            Assert.Equal("http://127.0.0.1/logo.png", logo.Path);
            // A new scene has one device track; the image resource adds a second track of the
            // image resource kind.
            Assert.Equal(2, scene.DeviceTrackList.Count);
            Assert.Equal(ImageResourceWrapper.sKind, scene.DeviceTrackList[1].Kind);
            // A second resource under an existing id throws, even with a different URL.
            Assert.Throws<ArgumentException>(() => scene.ImageResourceManager.AddImageResource(new Resource { Id = "logo", Url = "other.png" }));
            scene.ImageResourceManager.RemoveImageResource("logo");
            // Removing the resource takes its track away, leaving the one the scene started with.
            Assert.Single(scene.DeviceTrackList);
            Assert.Null(scene.ImageResourceManager.GetImageResource("logo"));
        }
    }
}
