/*
 * Tests the keyword editing view models, the embedded session strings and push-notification
 * routing, all without a server. The keyword tests build templates or keywords directly and read
 * the editors' IsValid, SuggestedValues, Keyword and Keywords, including after restore points and
 * manual edits. The push test passes a key lookup to PushNotification.TryUnMarshallFrom and hands
 * the result to PushNotificationToApplicationContext.
 */
using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Library.Common;
using Renmevik.LibraryCore.WebServices;
using Renmevik.ViewModel.Session;
using Xunit;

namespace Renmevik.Tests.Session
{
    public class SessionPartsTests
    {
        [Fact]
        public void ATemplatedKeywordListKeepsRequiredKeywordsFilledAndGivesCategoryValuePairs()
        {
            // Team is required, with default Home and a two-value list. Note is optional, has no
            // list, and accepts added values.
            var templates = new KeywordTemplates(new[]
            {
                new KeywordTemplateItem { CategoryKeyword = "Team", DefaultValue = "Home", ValueList = new List<string> { "Home", "Away" } },
                new KeywordTemplateItem { CategoryKeyword = "Note", IsOptional = true, ValueListValidity = KeywordTemplateItem.ValueListValidityEnum.AllowValueToBeAdded },
            });
            var list = new TemplatedKeywordListEditViewModel(templates);
            ITemplatedKeywordEditViewModel team = list.TemplatedKeywordEditViewModels[0];

            // The list is valid before any edit, so the required Team is already filled.
            Assert.True(list.IsValid);
            // Suggestions are the value list less the chosen value: {Home, Away} without Home
            // leaves Away.
            Assert.Equal(new[] { "Away" }, team.SuggestedValues);
            team.AddValue("Away");
            team.RemoveValue("Home");
            team.RemoveValue("Away");
            // The required keyword falls back to its default; the empty optional one adds nothing.
            Assert.Equal("Team|Home", string.Join(";", list.Keywords.ConvertAll(k => string.Join("|", k))));

            // The restore point is taken after windy was added, so Restore brings windy back after
            // it was removed.
            list.TemplatedKeywordEditViewModels[1].AddValue("windy");
            list.SetRestorePoint();
            list.TemplatedKeywordEditViewModels[1].RemoveValue("windy");
            list.Restore();
            Assert.Equal("Team|Home;Note|windy", string.Join(";", list.Keywords.ConvertAll(k => string.Join("|", k))));
        }

        [Fact]
        public void SavingAManuallyEditedKeywordKeepsItsFirstEntries()
        {
            var keyword = new Keyword(new[] { "Team", "Home", "Goal" });
            var edit = new KeywordManualEditViewModel(keyword);

            // Only the last entry changes: Team|Home|Goal becomes Team|Home|Foul.
            edit.Tail = "Foul";
            edit.SaveEditedContent();

            Assert.Equal(new[] { "Team", "Home", "Foul" }, keyword);
        }

        [Fact]
        public void AnEmptyValueDoesNotFillARequiredKeyword()
        {
            // Unlike the template above, this required keyword has no default to fall back on.
            var team = new TemplatedKeywordEditViewModel(new KeywordTemplateItem { CategoryKeyword = "Team", ValueList = new List<string> { "Home", "Away" } });

            // An empty string is not counted as a value, so the keyword stays null and invalid.
            team.AddValue("");

            Assert.False(team.IsValid);
            Assert.Null(team.Keyword);
        }

        [Fact]
        public void TheSessionStringsAreEmbeddedUnderTheNameTheirClassReads()
        {
            // These values come through the strings class, so they match only if the resource is
            // found under the name that class reads.
            Assert.Equal("OK", Renmevik.ViewModel.Session.Resources.SessionCommonViewModelStrings.IDS_OK);
            Assert.Equal("Your subscription is expired", Renmevik.ViewModel.Session.Resources.SessionCommonViewModelStrings.IDS_SIGNIN_SUBSCRIPTIONEXPIRED);
        }

        /// <summary>
        /// A three-part reference opens in Player mode and a two-part one in Organizer mode.
        /// </summary>
        [Theory]
        [InlineData("12/3/45", ApplicationMode.ViewModeEnum.Player)]
        [InlineData("12/3", ApplicationMode.ViewModeEnum.Organizer)]
        public void AContentPushNotificationOpensItsMatchInThePlayerAndItsCollectionInTheOrganizer(string reference, ApplicationMode.ViewModeEnum mode)
        {
            var values = new Dictionary<string, string> { ["type"] = "content", ["dcpref"] = reference };

            // The lookup returns null for a missing key. The content type should give a
            // ContentPushNotification; `as` yields null for any other type, and the next lines
            // would then fail.
            var notification = PushNotification.TryUnMarshallFrom(key => values.TryGetValue(key, out string v) ? v : null) as ContentPushNotification;
            IApplicationContext context = PushNotificationToApplicationContext.CreateApplicationContext(notification);

            // Both sides are a DCPReference's ToString of the same text, so the test does not
            // depend on how the reference is formatted.
            Assert.Equal(new DCPReference(reference).ToString(), notification.DCPReference.ToString());
            Assert.Equal(mode, context.ApplicationMode.ViewMode);
        }
    }
}
