/*
 * Small parameter objects passed with application commands: sharing a match, a limited-access
 * operation with an optional completion callback, leaving publishing, and entering a match hub
 * from a lister. Each parameterless constructor sets the defaults, and each other constructor
 * chains to it before overwriting those values.
 */
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Organizer;

namespace Renmevik.Application.EasyCaptureBase
{
    public class ShareCommandParameter
    {
        public ShareCommandParameter()
        {
            Match = null;
            AfterPublishing = true;
        }

        public ShareCommandParameter(IPresenterItemMatch match, bool afterPublishing)
            : this()
        {
            Match = match;
            AfterPublishing = afterPublishing;
        }

        public IPresenterItemMatch Match { get; set; }

        public bool AfterPublishing { get; set; }
    }

    public class LimitedAccessCommandParameter
    {
        public LimitedAccessCommandParameter()
        {
            Operation = AccessLimitedOperation.OpenApplication;
            CompletionHandler = null;
        }

        public LimitedAccessCommandParameter(AccessLimitedOperation operation, System.Action completionHandler)
            : this()
        {
            Operation = operation;
            CompletionHandler = completionHandler;
        }

        public AccessLimitedOperation Operation { get; set; }
        /// <summary>
        /// May be null, which is what the parameterless constructor leaves it as.
        /// </summary>
        public System.Action CompletionHandler { get; set; }
    }

    public class LeavePublishCommandParameter
    {
        public LeavePublishCommandParameter()
        {
            AfterPublishing = true;
        }

        public LeavePublishCommandParameter(bool afterPublishing)
            : this()
        {
            AfterPublishing = afterPublishing;
        }

        public bool AfterPublishing { get; set; }
    }

    public class EnterMatchHubCommandParameter
    {
        /// <summary>
        /// Both values are fixed here, since the setters are private.
        /// </summary>
        public EnterMatchHubCommandParameter(IPresenterItem presenterItem, IPresenterItemListerViewModel presenterItemListerViewModel)
        {
            PresenterItem = presenterItem;
            PresenterItemListerViewModel = presenterItemListerViewModel;
        }

        public IPresenterItem PresenterItem { get; private set; }
        public IPresenterItemListerViewModel PresenterItemListerViewModel { get; private set; }
    }
}
