using System;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.PresenterCommon
{
    /// <summary>
    /// What the presenter items of a remote content share: the presenter context and reference
    /// the item factory gives them, the parent that places them, the extension (view model) hung
    /// on them, and the notifications of their children and of their retrieved and updated data.
    /// </summary>
    public abstract class PIBase : BindableObject
    {
        #region Fields
        protected IPresenterContext m_presenterContext;
        protected DCPReference m_contentReference;
        private IPresenterItem m_parent;
        private IAggregatedObject m_extension;
        private DateTime m_modifiedDate;
        #endregion

        #region Presenter item
        public virtual DCPReference ContentReference
        {
            get { return m_contentReference; }
            set { m_contentReference = value; }
        }

        public virtual IPresenterItem Parent
        {
            get { return m_parent; }
            set { m_parent = value; }
        }

        public IPresenterContext PresenterContext
        {
            get { return m_presenterContext; }
            set { m_presenterContext = value; }
        }

        public IAggregatedObject Extension
        {
            get { return m_extension; }
            set
            {
                if (m_extension != value)
                {
                    m_extension = value;
                    RaisePropertyChanged("Extension");
                }
            }
        }

        public virtual int GetChildCount()
        {
            return 0;
        }

        public virtual IPresenterItem GetChild(int index)
        {
            throw new ArgumentOutOfRangeException("index");
        }

        /// <summary>
        /// Visits this item, then its children.
        /// </summary>
        public void Accept(IPresenterItemVisitor visitor)
        {
            visitor.Visit((IPresenterItem)this);
            for (int i = 0; i < GetChildCount(); i++)
            {
                GetChild(i).Accept(visitor);
            }
        }
        #endregion

        #region Children
        public event PresenterItemAddedHandler ChildAdded;
        public event PresenterItemRemovedHandler ChildRemoved;
        public event PresenterItemMovedHandler ChildMoved;

        protected void NotifyPresenterItemAdded(IPresenterItem item)
        {
            PresenterItemAddedHandler handler = ChildAdded;
            if (handler != null)
            {
                handler(item);
            }
        }

        protected void NotifyPresenterItemRemoved(IPresenterItem item, int index)
        {
            PresenterItemRemovedHandler handler = ChildRemoved;
            if (handler != null)
            {
                handler(item, index);
            }
        }

        protected void NotifyPresenterItemMoved(IPresenterItem item, int oldIndex, int newIndex)
        {
            PresenterItemMovedHandler handler = ChildMoved;
            if (handler != null)
            {
                handler(item, oldIndex, newIndex);
            }
        }
        #endregion

        #region Retrieve and update notifications
        /// <summary>
        /// The error of the last retrieve or update of the item's data; null after one that
        /// succeeded.
        /// </summary>
        public Exception LastError { get; private set; }

        /// <summary>
        /// Data of the item came back from the server: its properties are read again (an empty
        /// name stands for all of them).
        /// </summary>
        protected void NotifyPresenterItemRetrieveCompleted(IPresenterItem sender, Exception error, params string[] propertyNames)
        {
            NotifyCompleted(error, propertyNames);
        }

        /// <summary>
        /// An update of the item's data sent to the server completed.
        /// </summary>
        protected void NotifyPresenterItemUpdateCompleted(IPresenterItem sender, Exception error, params string[] propertyNames)
        {
            NotifyCompleted(error, propertyNames);
        }

        /// <summary>
        /// The item changed as a whole.
        /// </summary>
        protected void NotifyPresenterItemUpdated(IPresenterItem sender)
        {
            RaisePropertyChanged(String.Empty);
        }

        private void NotifyCompleted(Exception error, string[] propertyNames)
        {
            LastError = error;
            RaisePropertyChanged("State");
            foreach (string propertyName in propertyNames)
            {
                RaisePropertyChanged(propertyName);
            }
        }
        #endregion
    }
}
