/*
 * Tests the round trips between application contexts, content references and links. A context or
 * reference is built, written into a link by WebLinkBuilder or AppLinkBuilder, and read back with
 * WebQueryStringParser, WebLinkParser or AppLinkParser. The result is compared with Equals or
 * ReferToSameContext. CreateContext supplies one shared context with a sort order, a title filter,
 * a navigation path and player state, so each round trip has to carry values that differ from the
 * defaults. Further tests cover push notifications, the string form of a context, reading binary
 * data written at version 1, and the slash-separated path form of DCPReference.
 */
using System;
using Renmevik.Library.Base;
using Renmevik.Library.Common;
using Renmevik.Library.Web;
using Renmevik.LibraryCore.WebServices;
using Xunit;

namespace Renmevik.Tests.Library
{
    public class LinkTests
    {
        /// <summary>
        /// Builds a Player-mode context for the given channel. It sorts by name, filters titles on
        /// "final", and has one keyword item in its navigation path. Its player sits on a segment
        /// reference at position 1500, with the storyboard open and a keyword filter. The player
        /// reference uses the same channel id as the context, because a player from another pool is
        /// dropped (see the string representation test).
        /// </summary>
        static ApplicationContext CreateContext(long channelId)
        {
            var search = new SearchContext(new SortingContextFactory().CreateSortingContext(SortingContext.SortOrderEnum.SortByName, true));
            search.FilterContext.ReplaceAllFilter(new StringFilter("final", IFilter.FilterSourceFlags.Title));
            search.NavigationContext.NavigationPath.Add(new NavigationPathItem(
                new NavigationHeader(NavigationHeader.NavigationSourceEnum.Segment), new Keyword(new[] { "Player", "John" })));
            var player = new PlayerContext(new DCPReference(channelId, 34, 56, 0, 78) { Position = 1500 })
            {
                IsStoryboardOpen = true,
                StoryboardKeywordListFilter = new KeywordList { new Keyword(new[] { "Goal" }) },
            };
            return new ApplicationContext(channelId, ApplicationMode.ViewModeEnum.Player, new ContentContext(search, true, null), player);
        }

        [Fact]
        public void PresenterLinkWithContextBookmarkParsesBackToTheSameReferenceAndContext()
        {
            var reference = new DCPReference(12, 34, 56);
            var context = CreateContext(12);
            var builder = new WebLinkBuilder("https://www.videoportal.example");

            // The bookmark is added to a presenter link that was built without a context. So the
            // reference has to come back from the URL parameter, and the context from the fragment
            // or the parameter.
            string url = builder.AppendApplicationContextBookmark(builder.BuildPresenterUrl(reference, false), context);

            DCPReference parsedReference = WebQueryStringParser.GetDCPRefFromUrlParam(url);
            Assert.Equal(reference, parsedReference);
            IApplicationContext parsedContext = WebQueryStringParser.GetApplicationContextFromUrlFragmentOrUrlParam(parsedReference, url);
            Assert.NotNull(parsedContext);
            Assert.True(context.ReferToSameContext(parsedContext));
            // A bare context for the same channel does not match the full one, so
            // ReferToSameContext compares more than the channel id.
            Assert.False(CreateContext(12).ReferToSameContext(new ApplicationContext(12)));
        }

        [Fact]
        public void APlayerContextWrittenAtVersionOneKeepsItsKeywordFilter()
        {
            var written = new PlayerContext(new DCPReference(12, 34, 56)) { StoryboardKeywordListFilter = new KeywordList { new Keyword(new[] { "Goal" }) } };
            var stream = new System.IO.MemoryStream();
            var writer = new System.IO.BinaryWriter(stream);
            written.SerializeBinaryTo(writer);
            writer.Flush();
            // Version 1 has the same fields without the filter mask that ends the current form.
            byte[] bytes = stream.ToArray();
            bytes[0] = 1;

            var read = new PlayerContext();
            read.DeserializeBinaryFrom(new System.IO.BinaryReader(new System.IO.MemoryStream(bytes, 0, bytes.Length - 4)));

            // The keyword filter still matches after a version-1 read, so the list itself is
            // written before the mask that was cut off.
            Assert.True(written.ReferToSameContext(read));
        }

        [Fact]
        public void LinkParserGivesThePlayerContextOfAMatchLinkAndTheOrganizerForACollection()
        {
            var builder = new WebLinkBuilder("https://www.videoportal.example");
            var context = CreateContext(12);
            var matchLink = new WebLinkParser(builder.AppendApplicationContextBookmark(builder.BuildPresenterUrl(new DCPReference(12, 34, 56), false), context));

            // A presenter link to a match that carries a context bookmark is one the apps must
            // handle, and its context parses back whole.
            Assert.True(matchLink.MustBeHandledByApps);
            Assert.True(context.ReferToSameContext(matchLink.GetApplicationContext()));

            // A reference with only pool and collection opens the Organizer on collection 34. With
            // pool 0 the parser gives null instead of a context.
            IApplicationContext collection = new WebLinkParser(builder.BuildPresenterUrl(new DCPReference(12, 34), false)).GetApplicationContext();
            Assert.Equal(ApplicationMode.ViewModeEnum.Organizer, collection.ApplicationMode.ViewMode);
            Assert.Equal(34, collection.ContentContext.ContentCollectionId);
            Assert.Null(new WebLinkParser(builder.BuildPresenterUrl(new DCPReference(0, 34), false)).GetApplicationContext());
        }

        [Fact]
        public void LinkParserReadsAnInvitationOnlyWithShareModeAccessIdAndCollection()
        {
            var accessId = Guid.NewGuid();
            // The invitation link is built by hand with share mode "li", the access id and an
            // escaped "12/34" reference.
            string link = "https://www.videoportal.example/Dispatch?sh=li&aid=" + accessId + "&CR=" + Uri.EscapeDataString("12/34");

            var request = new WebLinkParser(link).GetLimitedAccessRequest();
            Assert.Equal(accessId, request.AccessId);
            Assert.Equal(34, request.CollectionId);
            Assert.True(new WebLinkParser(link).MustBeHandledByApps);
            // A link with any other share mode, or with a reference that has no collection id,
            // yields no request.
            Assert.Null(new WebLinkParser(link.Replace("sh=li", "sh=x")).GetLimitedAccessRequest());
            Assert.Null(new WebLinkParser(link.Replace(Uri.EscapeDataString("12/34"), "12")).GetLimitedAccessRequest());
        }

        [Fact]
        public void PushNotificationOpensThePlayerOnAMatchAndTheOrganizerOnACollection()
        {
            // The view mode follows the depth of the pushed reference. A match opens the Player on
            // that reference, and a collection opens the Organizer sorted by date. Pool 0 gives
            // null.
            var match = PushNotificationToApplicationContext.CreateApplicationContext(new ContentPushNotification { DCPReference = new DCPReference(12, 34, 56) });
            Assert.Equal(ApplicationMode.ViewModeEnum.Player, match.ApplicationMode.ViewMode);
            Assert.Equal(new DCPReference(12, 34, 56), match.PlayerContext.PlayerContentReference);

            var collection = PushNotificationToApplicationContext.CreateApplicationContext(new ContentPushNotification { DCPReference = new DCPReference(12, 34) });
            Assert.Equal(ApplicationMode.ViewModeEnum.Organizer, collection.ApplicationMode.ViewMode);
            Assert.Equal(34, collection.ContentContext.ContentCollectionId);
            Assert.Equal(SortingContext.SortOrderEnum.Date, collection.ContentContext.SearchContext.SortingContext.SortOrder);
            Assert.Null(PushNotificationToApplicationContext.CreateApplicationContext(new ContentPushNotification { DCPReference = new DCPReference(0, 34) }));
        }

        [Fact]
        public void ContextStringRepresentationKeepsChannelAndDropsAPlayerOfAnotherPool()
        {
            var context = CreateContext(12);
            // The string form round-trips the whole shared context, including player and search
            // state.
            var restored = ApplicationContext.FromStringRepresentation(ApplicationContext.ToStringRepresentation(context));
            Assert.True(context.ReferToSameContext(restored));

            // The context's channel is 12 but the player's reference is in pool 99, so the
            // constructor drops the player context.
            var foreign = new ApplicationContext(12, ApplicationMode.ViewModeEnum.Player, null, new PlayerContext(new DCPReference(99, 1, 2)));
            Assert.Null(foreign.PlayerContext);
            // Input that is not base64 yields null rather than an exception.
            Assert.Null(ApplicationContext.FromStringRepresentation("not base64"));
        }

        [Fact]
        public void AppLinkCarriesReferenceEmailAndAccessIdThroughItsParser()
        {
            // A reference with pool -1, a zero scene and a segment id. It must survive the app
            // link unchanged, together with the e-mail and the access id set on the builder.
            var reference = new DCPReference(-1, 4, 7, 0, 9);
            var accessId = Guid.NewGuid();
            var builder = new AppLinkBuilder("localhost") { UserEmail = "coach@club.example", AccessId = accessId };

            var parser = new AppLinkParser(builder.BuildCommandLink(AppLinkCommand.View, reference));

            Assert.Equal(AppLinkCommand.View, parser.Command);
            Assert.Equal(reference, parser.DCPReferenceCommandArg);
            Assert.Equal("coach@club.example", parser.UserEmail);
            Assert.Equal(accessId, parser.AccessId);
        }

        /// <summary>
        /// The parts of a path go in the order pool, collection, match, scene, segment, position.
        /// Missing ids are 0 and a missing position is -1. Escaped slashes are read the same as
        /// plain ones. The output is compared with the unescaped path, so ToPathStringForm writes
        /// plain slashes. A UUID in the second place sets MatchUuid and leaves the collection id at
        /// 0.
        /// </summary>
        [Theory]
        [InlineData("12", 12, 0, 0, 0, 0, -1, "")]
        [InlineData("12/34/56", 12, 34, 56, 0, 0, -1, "")]
        [InlineData("-1/-1/5/6/7/250", -1, -1, 5, 6, 7, 250, "")]
        [InlineData("12%2F34%2F56", 12, 34, 56, 0, 0, -1, "")]
        [InlineData("1/4bf8329e-4fab-11e0-82be-5ce699b3bf5b", 1, 0, 0, 0, 0, -1, "4bf8329e-4fab-11e0-82be-5ce699b3bf5b")]
        public void PathFormParsesAndIsWrittenBackTheSame(string path, long pool, long collection, long match, long scene, long segment, long position, string uuid)
        {
            var reference = new DCPReference(path);
            Assert.Equal(new DCPReference(pool, collection, match, scene, segment) { Position = position, MatchUuid = uuid == "" ? Guid.Empty : Guid.Parse(uuid) }, reference);
            Assert.Equal(Uri.UnescapeDataString(path), reference.ToPathStringForm());
        }

        /// <summary>
        /// An empty path, a part that is not a number, and seven parts are all rejected. The
        /// constructor throws FormatException, while the URL parser returns null for the same text.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("12/abc")]
        [InlineData("1/2/3/4/5/6/7")]
        public void PathFormRejectsWhatIsNoReference(string path)
        {
            Assert.Throws<FormatException>(() => new DCPReference(path));
            Assert.Null(WebQueryStringParser.GetDCPRefFromUrlParam("https://www.videoportal.example/Player?CR=" + Uri.EscapeDataString(path)));
        }

        [Fact]
        public void ReferenceKindFollowsItsDeepestId()
        {
            // The kind of a reference is set by the deepest id given.
            Assert.True(new DCPReference(1).IsPool);
            Assert.True(new DCPReference(1, 2).IsCollection);
            Assert.True(new DCPReference(1, 2, 3).IsMatch);
            Assert.True(new DCPReference(1, 2, 3, 4).IsScene);
            Assert.True(new DCPReference(1, 2, 3, 4, 5).IsSegment);
            // MatchOf keeps pool, collection and match, and drops scene, segment and position.
            Assert.Equal(new DCPReference(1, 2, 3), new DCPReference(1, 2, 3, 4, 5) { Position = 8 }.MatchOf());
        }
    }
}
