namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// State of an error panel, with an optional Renmevik TV link.
    /// </summary>
    public interface IErrorViewModel
    {
        bool IsVisible { get; set; }

        string Message { get; set; }

        bool ShowRenmevikTVLink { get; set; }
    }
}
