/*
 * Reuses LocalMediaDownloader's behaviour unchanged for a given Document, adding no members.
 */
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.Session;

namespace Renmevik.Library.Synchronization.LocalMediaToDownload;
/// <summary>
/// Both constructor arguments pass straight to the base constructor.
/// </summary>
public class DocumentMediaDownloader(Document document, IMediaManager mediaManager) : LocalMediaDownloader(document, mediaManager)
{
}
