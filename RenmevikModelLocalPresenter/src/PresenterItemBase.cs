using System;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// What the local presenter items share: their presenter context, the extension (view
    /// model) hung on them, their state and property change notification.
    /// </summary>
    public abstract class PresenterItemBase : BindableObject, IPresenterItem
    {
        #region Fields
        private IAggregatedObject m_extension;
        private PresenterItemStateEnum m_state = PresenterItemStateEnum.Loaded;
        private DateTime m_modifiedDate;
        #endregion

        protected PresenterItemBase(IPresenterContext presenterContext)
        {
            PresenterContext = presenterContext;
        }

        #region IPresenterItem Members
        public abstract long Id { get; }
        public abstract string Name { get; set; }
        public abstract string Description { get; set; }
        public abstract DCPReference ContentReference { get; }
        public abstract IPresenterItem Parent { get; }
        public abstract KeywordList KeywordList { get; }
        public abstract string Thumbnail { get; }

        /// <summary>
        /// A local item's reference and parent come from its library document: they are not set
        /// from outside (the remote items are the ones placed by reference and parent).
        /// </summary>
        DCPReference IPresenterItem.ContentReference
        {
            get { return ContentReference; }
            set { throw new NotSupportedException("A local presenter item's reference comes from its document."); }
        }

        IPresenterItem IPresenterItem.Parent
        {
            get { return Parent; }
            set { throw new NotSupportedException("A local presenter item is placed by its parent's AddChild."); }
        }

        public IPresenterContext PresenterContext { get; private set; }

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

        /// <summary>
        /// An item in a parent changes with it (its date is the parent's); one not in a parent
        /// yet keeps its own.
        /// </summary>
        public virtual DateTime ModifiedDate
        {
            get { return Parent == null ? m_modifiedDate : Parent.ModifiedDate; }
            set
            {
                if (Parent == null)
                {
                    m_modifiedDate = value;
                }
                else
                {
                    Parent.ModifiedDate = value;
                }
            }
        }

        public virtual DateTime CreatedDate
        {
            get { return ModifiedDate; }
        }

        public PresenterItemStateEnum State
        {
            get { return m_state; }
            protected set
            {
                if (m_state != value)
                {
                    m_state = value;
                    RaisePropertyChanged("State");
                }
            }
        }

        public virtual bool IsPlayable
        {
            get { return true; }
        }

        public bool IsKeywordListNull
        {
            get { return KeywordList == null; }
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
            visitor.Visit(this);
            for (int i = 0; i < GetChildCount(); i++)
            {
                GetChild(i).Accept(visitor);
            }
        }
        #endregion

        /// <summary>
        /// Sets a value kept in the library document and raises PropertyChanged when it changed.
        /// </summary>
        protected void SetDocumentValue<T>(T oldValue, T newValue, Action<T> store, string propertyName)
        {
            if (!Object.Equals(oldValue, newValue))
            {
                store(newValue);
                RaisePropertyChanged(propertyName);
            }
        }
    }
}
