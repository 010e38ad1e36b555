/*
 * Holds a tagging template's name, description and serialized form, raising a change notification
 * only when one of them really changes. Its id comes from the content reference's collection, and
 * its load state depends only on whether the serialized form is present.
 */
using System;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.PresenterCommon
{
    /// <summary>
    /// A tagging template as a presenter item: its name, description and panel (XML form).
    /// </summary>
    public class PITaggingTemplate : PIBase, IPresenterItemTaggingTemplate
    {
        private string m_name;
        private string m_description;
        private string m_serializedForm;

        public long Id
        {
            // Uses the content reference's collection id, and 0 when there is no reference yet.
            get { return ContentReference == null ? 0 : ContentReference.CollectionId; }
        }

        public string Name
        {
            get { return m_name; }
            set { SetValue(ref m_name, value, "Name"); }
        }

        public string Description
        {
            get { return m_description; }
            set { SetValue(ref m_description, value, "Description"); }
        }

        public string SerializedForm
        {
            get { return m_serializedForm; }
            set { SetValue(ref m_serializedForm, value, "SerializedForm"); }
        }

        public PresenterItemStateEnum State
        {
            // The template counts as loaded as soon as any serialized form, even an empty string,
            // has been set.
            get { return m_serializedForm == null ? PresenterItemStateEnum.NotLoaded : PresenterItemStateEnum.Loaded; }
        }

        public string Thumbnail
        {
            get { return null; }
        }

        public DateTime CreatedDate
        {
            // Equals ModifiedDate, because no separate creation date is kept.
            get { return ModifiedDate; }
        }

        public DateTime ModifiedDate { get; set; }

        public bool IsPlayable
        {
            get { return false; }
        }

        public KeywordList KeywordList
        {
            get { return null; }
        }

        public bool IsKeywordListNull
        {
            get { return true; }
        }

        private void SetValue(ref string field, string value, string propertyName)
        {
            // Strings are compared by value, so setting an equal string raises no notification.
            if (field != value)
            {
                field = value;
                RaisePropertyChanged(propertyName);
            }
        }
    }
}
