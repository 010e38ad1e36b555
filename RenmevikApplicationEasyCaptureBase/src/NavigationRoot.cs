/*
 * Describes one navigation entry: an untyped navigator object, its label, the image path stored as
 * Logo, and an id. It shows in both the fly-out and the app bar until a caller clears either flag.
 */
namespace Renmevik.Application.EasyCaptureBase
{
    public class NavigationRoot
    {
        public NavigationRoot(object navigator, string label, string imagepath, NavigationRootId id)
        {
            Navigator = navigator;
            Label = label;
            Logo = imagepath;
            NavigationRootId = id;
            ShowInFlyOut = true;
            ShowInAppBar = true;
        }

        public string Logo { get; protected set; }
        public string Label { get; protected set; }
        public object Navigator { get; protected set; }
        public NavigationRootId NavigationRootId { get; protected set; }
        public bool ShowInFlyOut { get; set; }
        public bool ShowInAppBar { get; set; }


    }
}
