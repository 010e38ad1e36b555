// Stand-in for the back-end web service: the synchronization calls of WebServiceClient
// (snapshots of a channel's collections or documents, and the calls that create, read, update
// and delete them for a device's library, with the channel's uploader settings), answered from
// the SynchStore. Only the channel's owner may synchronize it (else 403); unknown items are 404.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace BackEndServer
{
    /// <summary>
    /// Maps the synchronization endpoints onto the web app, answering each from the SynchStore and
    /// keeping the ContentStore in step. Adding, renaming or deleting a synchronized collection
    /// also adds, renames or removes its content collection. Synchronizing a document creates or
    /// updates a match and replaces its scenes with those read from the document's XML. Every call
    /// finds the account from its security token and checks that it owns the channel before
    /// changing anything; an unknown or deleted item gives 404 and a malformed body 400. Deletions
    /// only mark the record deleted with the client's time, so snapshots still list it with
    /// IsDeleted set, while document snapshots leave out published documents, those placed in a
    /// collection that is not synchronized. In SynchronizeDocument, attributes holding "/media/"
    /// paths are moved to their "...Remote" names before the XML is stored, and ScenesOf reads each
    /// scene's media path from LocalURLRemote, so that move must come before the scenes are
    /// extracted.
    /// </summary>
    public record SynchInfoRequest(long ChannelId, int ItemType, string SecurityToken);
    public record CollectionIdsRequest(long[] CollectionIds, string SecurityToken);
    public record CollectionSynchData(string Name, string Description, DateTime CreationDate, DateTime ModifiedDate);
    public record AddSynchronizedCollectionRequest(long ChannelId, CollectionSynchData Collection, string SecurityToken);
    public record SynchronizeCollectionRequest(long CollectionId, CollectionSynchData Collection, string SecurityToken);
    public record DeleteSynchronizedCollectionRequest(long CollectionId, string SecurityToken, DateTime ModifiedUtc);
    public record DocumentIdRequest(long DocumentId, string SecurityToken);
    public record SynchronizeDocumentRequest(string SerializedDocument, string SecurityToken, bool DirectMediaUpload);
    public record DeleteDocumentInPoolRequest(long DocumentId, string SecurityToken, DateTime ModifiedUtc);
    public record SetUploaderSettingsRequest(long ChannelId, UploaderSettingsData Settings);

    public sealed partial class BackEndServer
    {
        // The item types of a snapshot (Renmevik.LibraryCore.WebServices.SynchSnapshot.ItemType).
        private const int DocumentItems = 0, CollectionItems = 1;

        /// <summary>The synchronized collections and documents.</summary>
        public SynchStore Synch { get; } = new SynchStore();

        private void MapSynch()
        {
            m_app.MapPost("/api/GetLibraryItemSynchInfo", (SynchInfoRequest r) =>
            {
                if (!Content.IsOwner(Store.FindBySecurityToken(r.SecurityToken), r.ChannelId))
                    return Results.StatusCode(403);
                DateTimeOffset now = DateTimeOffset.UtcNow;
                object[] items = r.ItemType == CollectionItems
                    ? Synch.CollectionsOf(r.ChannelId).Select(c => (object)new { RemoteDBId = c.Id, ModifiedUTC = c.ModifiedUTC, IsDeleted = c.IsDeleted }).ToArray()
                    : Synch.DocumentsOf(r.ChannelId).Where(d => !d.IsPublished).Select(d => (object)new { RemoteDBId = d.Id, ModifiedUTC = d.ModifiedUTC, IsDeleted = d.IsDeleted, CollectionIds = d.CollectionIds.ToArray() }).ToArray();
                return Results.Json(new { ItemType = r.ItemType, SynchUTCTSRemote = now, Items = items });
            });

            m_app.MapPost("/api/GetCollectionForSynchronization", (CollectionIdsRequest r) =>
            {
                Account account = Store.FindBySecurityToken(r.SecurityToken);
                return (r.CollectionIds ?? new long[0]).Select(id => Synch.FindCollection(id))
                    .Where(c => c != null && !c.IsDeleted && Content.IsOwner(account, c.ChannelId))
                    .Select(c => new { Id = c.Id, Name = c.Name, Description = c.Description, ModifiedUTC = c.ModifiedUTC }).ToArray();
            });

            m_app.MapPost("/api/AddSynchronizedCollection", (AddSynchronizedCollectionRequest r) =>
            {
                if (r.Collection == null)
                    return Results.BadRequest();
                if (!Content.IsOwner(Store.FindBySecurityToken(r.SecurityToken), r.ChannelId))
                    return Results.StatusCode(403);
                Collection added = Content.AddCollection(new Collection { ChannelId = r.ChannelId, Name = r.Collection.Name, Description = r.Collection.Description });
                Synch.Add(new SynchCollection { Id = added.Id, ChannelId = r.ChannelId, Name = added.Name, Description = added.Description, ModifiedUTC = r.Collection.ModifiedDate });
                return Results.Json(new { CollectionId = added.Id, ModifiedUTC = r.Collection.ModifiedDate });
            });

            m_app.MapPost("/api/SynchronizeCollection", (SynchronizeCollectionRequest r) =>
            {
                SynchCollection collection = Synch.FindCollection(r.CollectionId);
                if (collection == null || collection.IsDeleted || r.Collection == null)
                    return Results.NotFound();
                if (!Content.IsOwner(Store.FindBySecurityToken(r.SecurityToken), collection.ChannelId))
                    return Results.StatusCode(403);
                Synch.Change(() =>
                {
                    collection.Name = r.Collection.Name;
                    collection.Description = r.Collection.Description;
                    collection.ModifiedUTC = r.Collection.ModifiedDate;
                    return true;
                });
                Collection content = Content.FindCollection(collection.ChannelId, collection.Id);
                if (content != null)
                {
                    content.Name = collection.Name;
                    content.Description = collection.Description;
                }
                return Results.Json(true);
            });

            m_app.MapPost("/api/DeleteSynchronizedCollection", (DeleteSynchronizedCollectionRequest r) =>
            {
                SynchCollection collection = Synch.FindCollection(r.CollectionId);
                if (collection == null)
                    return Results.NotFound();
                if (!Content.IsOwner(Store.FindBySecurityToken(r.SecurityToken), collection.ChannelId))
                    return Results.StatusCode(403);
                Synch.Change(() =>
                {
                    collection.IsDeleted = true;
                    collection.ModifiedUTC = r.ModifiedUtc;
                    return true;
                });
                Content.RemoveCollection(collection.Id);
                return Results.Json(true);
            });

            m_app.MapPost("/api/GetDocumentForSynchronization", (DocumentIdRequest r) =>
            {
                SynchDocument document = Synch.FindDocument(r.DocumentId);
                if (document == null || document.IsDeleted)
                    return Results.NotFound();
                if (!Content.IsOwner(Store.FindBySecurityToken(r.SecurityToken), document.ChannelId))
                    return Results.StatusCode(403);
                return Results.Json(document.SerializedDocument);
            });

            m_app.MapPost("/api/SynchronizeDocument", (SynchronizeDocumentRequest r) => SynchronizeDocument(r));

            m_app.MapPost("/api/DeleteDocumentInPool", (DeleteDocumentInPoolRequest r) =>
            {
                SynchDocument document = Synch.FindDocument(r.DocumentId);
                if (document == null)
                    return Results.NotFound();
                if (!Content.IsOwner(Store.FindBySecurityToken(r.SecurityToken), document.ChannelId))
                    return Results.StatusCode(403);
                Synch.Change(() =>
                {
                    document.IsDeleted = true;
                    document.ModifiedUTC = r.ModifiedUtc;
                    return true;
                });
                return Results.Json(true);
            });

            m_app.MapPost("/api/GetUploaderSettings", (ChannelRequest r) =>
            {
                if (!Content.IsOwner(Store.FindBySecurityToken(r.SecurityToken), r.ChannelId))
                    return Results.StatusCode(403);
                UploaderSettingsData s = Synch.UploaderSettingsOf(r.ChannelId);
                return Results.Json(new
                {
                    EncodingProfiles = new { VideoWidth = s.VideoWidth, VideoHeight = s.VideoHeight, VideoKbps = s.VideoKbps, AudioKbps = s.AudioKbps, ImageMaxSize = s.ImageMaxSize },
                    ThumbnailSettings = new { Width = s.ThumbnailWidth, Height = s.ThumbnailHeight, Quality = s.ThumbnailQuality },
                });
            });

            m_app.MapPost("/admin/uploader-settings", (SetUploaderSettingsRequest r) =>
            {
                Synch.SetUploaderSettings(r.ChannelId, r.Settings);
                return Results.Ok();
            });
        }

        /// <summary>
        /// Creates (no remote id yet) or updates a document from its XML form. A new document goes
        /// into the collection its media were uploaded to (its media root once remapped to the upload,
        /// ".../media/{collection}/{document}/", else its remote media root: a downloaded document's
        /// is the source's); its time is the document's modification date.
        /// </summary>
        private IResult SynchronizeDocument(SynchronizeDocumentRequest r)
        {
            Account account = Store.FindBySecurityToken(r.SecurityToken);
            if (account == null)
                return Results.StatusCode(403);
            XElement root;
            try
            {
                root = XElement.Parse(r.SerializedDocument ?? string.Empty);
            }
            catch (System.Xml.XmlException)
            {
                return Results.BadRequest();
            }
            long remoteId = long.TryParse((string)root.Attribute("RemoteDBId"), out long id) ? id : 0;
            string modified = (string)root.Attribute("ModifiedDate");
            DateTime modifiedUtc = modified == null ? DateTime.UtcNow : DateTime.Parse(modified, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).ToUniversalTime();

            SynchDocument document = remoteId > 0 ? Synch.FindDocument(remoteId) : null;
            if (document == null || document.IsDeleted)
            {
                System.Text.RegularExpressions.Match media = Regex.Match((string)root.Attribute("MediaRootDir") + " " + (string)root.Attribute("MediaRootDirRemote"), @"/media/(\d+)/");
                long collectionId = media.Success ? long.Parse(media.Groups[1].Value, CultureInfo.InvariantCulture) : 0;
                // A collection that is not synchronized takes published documents: kept like the
                // others, out of the synchronization snapshots.
                SynchCollection collection = Synch.FindCollection(collectionId);
                Collection published = collection == null ? Content.FindCollection(collectionId) : null;
                if ((collection == null || collection.IsDeleted) && published == null)
                    return Results.BadRequest();
                long channelId = published != null ? published.ChannelId : collection.ChannelId;
                if (!Content.IsOwner(account, channelId))
                    return Results.StatusCode(403);
                Match match = Content.AddMatch(new Match { ChannelId = channelId, CollectionId = collectionId, Name = (string)root.Attribute("Name"), Date = modifiedUtc });
                document = new SynchDocument { Id = match.Id, ChannelId = channelId, IsPublished = published != null };
                document.CollectionIds.Add(collectionId);
                Synch.Add(document);
            }
            else if (!Content.IsOwner(account, document.ChannelId))
            {
                return Results.StatusCode(403);
            }
            root.SetAttributeValue("RemoteDBId", document.Id.ToString(CultureInfo.InvariantCulture));
            // The back-end's copy names each file it holds in the file's remote field
            // (Thumbnail -> ThumbnailRemote, LocalURL -> LocalURLRemote, ...), where devices fetch
            // it; the local fields are each device's own.
            foreach (XElement element in root.DescendantsAndSelf())
            {
                foreach (XAttribute path in element.Attributes().Where(a => !a.Name.LocalName.EndsWith("Remote") && a.Value.Contains("/media/")).ToList())
                {
                    element.SetAttributeValue(path.Name.LocalName + "Remote", path.Value);
                    path.Remove();
                }
            }
            Synch.Change(() =>
            {
                document.SerializedDocument = root.ToString(SaveOptions.DisableFormatting);
                document.ModifiedUTC = modifiedUtc;
                return true;
            });
            Content.SetScenes(Content.FindMatch(document.Id), ScenesOf(root));
            return Results.Json(new { DocumentId = document.Id, CollectionIds = document.CollectionIds.ToArray(), ModifiedUTC = modifiedUtc });
        }

        /// <summary>
        /// The match's scenes as its document gives them: each plays its first view's media at the
        /// server's address for the duration of that view's media, with the segments tagged in it
        /// (name, comment, cues, keywords).
        /// </summary>
        private static List<Scene> ScenesOf(XElement root)
        {
            List<XElement> medias = root.Element("Medias")?.Elements("Media").ToList() ?? new List<XElement>();
            List<Scene> scenes = new List<Scene>();
            foreach (XElement element in root.Element("Scenes")?.Elements("Scene") ?? Enumerable.Empty<XElement>())
            {
                List<XElement> media = (element.Element("DeviceTracks")?.Elements("DeviceTrack").FirstOrDefault()?.Element("MediaList")?.Elements("TrimmedMedia") ?? Enumerable.Empty<XElement>())
                    .Select(item => item.Attribute("MediaIndex") != null ? medias.ElementAtOrDefault((int)item.Attribute("MediaIndex")) : item.Element("Media"))
                    .Where(m => m != null).ToList();
                scenes.Add(new Scene
                {
                    MediaPath = media.Select(m => (string)m.Attribute("LocalURLRemote")).FirstOrDefault(),
                    CueOut = media.Sum(m => (long?)m.Element("VideoProperties")?.Attribute("Duration") ?? 0),
                });
            }
            foreach (XElement element in root.Element("Segments")?.Elements("Segment") ?? Enumerable.Empty<XElement>())
            {
                int sceneIndex = (int?)element.Attribute("SceneIndex") ?? -1;
                if (sceneIndex < 0 || sceneIndex >= scenes.Count)
                    continue;
                scenes[sceneIndex].Segments.Add(new Segment
                {
                    Name = (string)element.Attribute("Name"),
                    Description = (string)element.Element("CommentDescription"),
                    CueIn = (long?)element.Attribute("CueIn") ?? 0,
                    CueOut = (long?)element.Attribute("CueOut") ?? 0,
                    Keywords = (element.Element("Keywords")?.Elements("Kw") ?? Enumerable.Empty<XElement>()).Select(k => k.Elements("C").Select(c => c.Value).ToList()).ToList(),
                });
            }
            return scenes;
        }
    }
}
