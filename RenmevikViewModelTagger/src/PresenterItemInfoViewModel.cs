/*
 * Holds an optional item and the measured title size, and reports that size as zero whenever the
 * overlay is not expanded, so a view bound to the dynamic size collapses it. Setting the item or
 * the availability raises the expansion and both dynamic sizes again, while each static size
 * raises only its own dynamic counterpart.
 */
using System.ComponentModel;
using Renmevik.Common;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// The overlay naming the current sector or section: it is expanded while it is available and
    /// has an item to show, and then takes the title size the view gives it.
    /// </summary>
    public class PresenterItemInfoViewModel : BindableObject, IPresenterItemInfoViewModel, INotifyPropertyChanged
    {
        #region Members
        IPresenterItem m_presenterItem;
        bool m_isAvailable;
        float m_staticTitleWidth;
        float m_staticTitleHeight;
        #endregion

        #region Constructors
        public PresenterItemInfoViewModel()
        {
            // Starts available, so the overlay expands as soon as an item is set.
            m_isAvailable = true;
        }
        #endregion

        #region IPresenterItemInfoViewModel
        public IPresenterItem PresenterItem
        {
            get { return m_presenterItem; }
            set
            {
                m_presenterItem = value;
                RaisePropertyChanged(nameof(PresenterItem));
                // Both setters raise every time, even for an unchanged value, since IsExpanded and
                // both dynamic sizes derive from either field.
                RaiseExpansionChanged();
            }
        }

        public bool IsAvailable
        {
            get { return m_isAvailable; }
            set
            {
                m_isAvailable = value;
                RaisePropertyChanged(nameof(IsAvailable));
                RaiseExpansionChanged();
            }
        }

        public bool IsExpanded
        {
            // Example: available with a null item gives false, so DynamicWidth is 0 whatever
            // StaticTitleWidth holds.
            get { return m_isAvailable && m_presenterItem != null; }
        }

        public float StaticTitleWidth
        {
            get { return m_staticTitleWidth; }
            set
            {
                m_staticTitleWidth = value;
                RaisePropertyChanged(nameof(StaticTitleWidth));
                // Only the width depends on this field, so DynamicHeight is not raised here.
                RaisePropertyChanged(nameof(DynamicWidth));
            }
        }

        public float StaticTitleHeight
        {
            get { return m_staticTitleHeight; }
            set
            {
                m_staticTitleHeight = value;
                RaisePropertyChanged(nameof(StaticTitleHeight));
                RaisePropertyChanged(nameof(DynamicHeight));
            }
        }

        /// <summary>
        /// The title's width while expanded, else nothing.
        /// </summary>
        public float DynamicWidth
        {
            get { return IsExpanded ? m_staticTitleWidth : 0; }
        }

        /// <summary>
        /// The title's height while expanded, else nothing.
        /// </summary>
        public float DynamicHeight
        {
            get { return IsExpanded ? m_staticTitleHeight : 0; }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Raises everything computed from availability and item together, so bindings to the
        /// dynamic sizes refresh when the overlay opens or closes.
        /// </summary>
        void RaiseExpansionChanged()
        {
            RaisePropertyChanged(nameof(IsExpanded));
            RaisePropertyChanged(nameof(DynamicWidth));
            RaisePropertyChanged(nameof(DynamicHeight));
        }
        #endregion
    }
}
