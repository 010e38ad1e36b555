using System;
using System.ComponentModel;
using Renmevik.Common;
using Renmevik.Library.Base;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// One document scheduled for publishing, with where it goes and the job that publishes it;
    /// the job's property changes are raised again by the item.
    /// </summary>
    public class PublishingJobItem : BindableObject
    {
        public PublishingJobItem(IDocumentPublisher job, Document document, long collectionId, long channelId, KeywordList keywords)
        {
            Id = Guid.NewGuid();
            Job = job;
            Document = document;
            CollectionId = collectionId;
            ChannelId = channelId;
            Keywords = keywords;
            if (job != null)
                job.PropertyChanged += OnJobPropertyChanged;
        }

        public Guid Id { get; private set; }
        public IDocumentPublisher Job { get; private set; }
        public Document Document { get; private set; }
        public long CollectionId { get; private set; }
        public long ChannelId { get; private set; }
        public KeywordList Keywords { get; private set; }

        /// <summary>
        /// The failure that ended the job's last run, or null.
        /// </summary>
        public Exception Error
        {
            get { return Job != null ? Job.Error : null; }
        }

        private void OnJobPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(e.PropertyName);
        }
    }
}
