namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The screens of the navigation drawer, by the id of their drawer item (a screen's own item
    /// does nothing when picked on it).
    /// </summary>
    public enum ScreenId
    {
        WebNavigationPage = 35 // NavigationHelpers.WEBSITE_NAV_MENU_ID
    }
}
