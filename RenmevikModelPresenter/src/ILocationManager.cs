using System.ComponentModel;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Where the user is in the content: the current channel and collection.
    /// </summary>
    public interface ILocationManager : INotifyPropertyChanged
    {
        LocationContext LocationContext { get; }

        /// <summary>
        /// Moves to a location; raises PropertyChanged for LocationContext.
        /// </summary>
        void Init(LocationContext locationContext);
        IPresenterItemChannel GetCurrentChannel();
        IPresenterItemCollection GetCurrentCollection();
    }
}
