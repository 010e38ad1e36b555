using System.ComponentModel;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// An upload of a service host ended: e.UserState is the uploaded file's original name, and
    /// filenameOnMediaServer its name on the media server (null when it failed).
    /// </summary>
    public delegate void UploadFileCompletedHandler(object sender, AsyncCompletedEventArgs e, string filenameOnMediaServer);
}
