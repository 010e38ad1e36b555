/*
 * Queues media downloads for a document and remaps its media paths, both as overrides of the base
 * downloader. One visitor walks the document and queues background transfer jobs into the
 * document's media root folder. A second visitor, given the same transfer-job session id, does the
 * remap.
 */
using System;
using Renmevik.Component;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Library.Publishing;

public class LocalMediaDownloader : DocumentMediaDownloaderBase
{
	/// <summary>
	/// Static and shared by every instance; QueueTransferJobs gives the visitor this value's
	/// bitwise complement, not the value itself.
	/// </summary>
	public static MediaReferer OfflineDocumentMediaSet = MediaReferer.AllButVideo;

	public LocalMediaDownloader(Document document, IMediaManager mediaManager)
		: base(document, mediaManager)
	{
	}

	protected override void QueueTransferJobs()
	{
		LogHelper.LogInfo(Logger, "LocalMediaDownloader: queuing transfer jobs", 0);
		// Throws before any visitor is built or any job is queued.
		if (m_document == null)
		{
			throw new InvalidOperationException("LocalMediaDownloader: Document has not been initalized");
		}
		LocalMediaDownloadVisitor localMediaDownloadVisitor = new LocalMediaDownloadVisitor(m_backgroundDownloadManager, m_mediaManager, m_transferJobSessionId);
		localMediaDownloadVisitor.MediaSet = ~OfflineDocumentMediaSet;
		localMediaDownloadVisitor.DestinationFolder = m_document.MediaRootDir;
		localMediaDownloadVisitor.Logger = Logger;
		m_document.Accept(localMediaDownloadVisitor);
		// Runs after the walk has queued its jobs, so registration covers every job queued under
		// this session id.
		RegisterToJobsInSession(m_transferJobSessionId);
	}

	protected override void RemapMediaPaths()
	{
		LogHelper.LogInfo(Logger, "LocalMediaDownloader: remapping media paths", 0);
		try
		{
			LocalMediaDownloadRemapVisitor localMediaDownloadRemapVisitor = new LocalMediaDownloadRemapVisitor(m_backgroundDownloadManager, m_mediaManager, m_transferJobSessionId);
			localMediaDownloadRemapVisitor.Logger = Logger;
			m_document.Accept(localMediaDownloadRemapVisitor);
		}
		catch (Exception innerException)
		{
			// Stores the failure on the base Error property, then rethrows the original exception.
			base.Error = new Exception("An error occured during the media path remap following the media download", innerException);
			throw;
		}
	}
}
