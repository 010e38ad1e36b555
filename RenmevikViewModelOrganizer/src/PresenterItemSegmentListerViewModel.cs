/*
 * A presenter item lister whose only added behaviour is applying a
 * PresenterItemListerSegmentStrategy once the presenter context is set. Everything else, including
 * the layout check, is taken from PresenterItemListerViewModel.
 */
using Renmevik.Model.Session;
using Renmevik.Model.Presenter;

using Renmevik.ViewModel.Session;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Organizer;

namespace Renmevik.ViewModel.Organizer
{
    #region PresenterItemSegmentListerViewModel class

    //*****************************************************************************
    // PresenterItemSegmentListerViewModel class
    //
    // This class is an implementation of the IPresenterItemSegmentListerViewModel interface.
    //
    //*****************************************************************************
    public class PresenterItemSegmentListerViewModel : PresenterItemListerViewModel, IPresenterItemSegmentListerViewModel
    {
        #region Public methods

        //*************************************************************************
        // Constructor PresenterItemSegmentListerViewModel
        //
        // summary
        // Constructor for the PresenterItemSegmentListerViewModel class
        //
        // parameters
        //
        // IPresenterItemCounterViewModel presenterItemCounterViewModel - Class in charge of counting presenter items
        //
        //*************************************************************************
        public PresenterItemSegmentListerViewModel(IPresenterItemCounterViewModel presenterItemCounterViewModel)
            : base(presenterItemCounterViewModel)
        {
        }

        
        /// <summary>
        /// The base runs first so the context is in place before the segment strategy is created
        /// with it.
        /// </summary>
        override public void InitPresenterContext(IPresenterContext presenterContext)
        {
            base.InitPresenterContext(presenterContext);

            // Apply strategy
            ApplyStrategy(new PresenterItemListerSegmentStrategy(this, presenterContext));
        }

        #endregion Public methods

        #region IPresenterItemSegmentLister Members

        public void InitPresenterItemSegmentListDataRetriever(IPresenterItemSegmentListDataRetriever presenterItemSegmentListDataRetriever)
        {
        }
        #endregion

        /// <summary>
        /// Explicit interface implementation that forwards to the base layout check.
        /// </summary>
        bool IContentListerLayoutViewModel.CanDisplayContentListLayout(ContentListLayoutEnum contentListLayout)
        {
            return base.CanDisplayContentListLayout(contentListLayout);
        }
    }

    #endregion PresenterItemSegmentListerViewModel class
}
