/*
 * Checks the KeywordStats bookkeeping. It covers the sector counts per category, per value and per
 * colour as sectors are added and removed, merging and intersecting of stats, and the round trip
 * between a keyword and its entry id. Segments are DispatchProxy objects over
 * IPresenterItemSegment that answer only the keyword list, its null flag and the colour. Any other
 * member throws with its name, so a test fails loudly if the statistics read anything else.
 * Keywords are written as text with '|' between their parts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Tagger;
using Xunit;

namespace Renmevik.Tests.Tagger
{
    public class KeywordStatsTests
    {
        /// <summary>
        /// A segment answering its keywords and colour (the members the statistics read).
        /// </summary>
        public class SegmentProxy : DispatchProxy
        {
            public KeywordList Keywords;
            public ColorTag Color;

            /// <summary>
            /// Property reads arrive as calls to their getters, so the dispatch goes by the get_
            /// method names.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args)
            {
                switch (method.Name)
                {
                    case "get_KeywordList": return Keywords;
                    // The null flag is derived from the same field, so it always agrees with
                    // get_KeywordList.
                    case "get_IsKeywordListNull": return Keywords == null;
                    case "get_Color": return Color;
                    default: throw new System.NotImplementedException(method.Name);
                }
            }
        }

        static IPresenterItemSegment Segment(ColorTag color, params string[] keywords)
        {
            var segment = DispatchProxy.Create<IPresenterItemSegment, SegmentProxy>();
            // The interface-typed object is the proxy instance itself, and the cast through object
            // reaches its fields.
            var proxy = (SegmentProxy)(object)segment;
            proxy.Color = color;
            // "Player|Smith" becomes a keyword with the parts Player and Smith, and "Corner"
            // becomes a keyword with one part.
            proxy.Keywords = new KeywordList(keywords.Select(k => new Keyword(k.Split('|'))));
            return segment;
        }

        [Fact]
        public void SectorsAreCountedPerCategoryValueAndColourAndRemovedAgain()
        {
            var goal = Segment(ColorTag.Red, "Player|Smith", "Player|Jones", "Period|1");
            var foul = Segment(ColorTag.Red, "Player|Smith", "Period|2");
            var corner = Segment(ColorTag.Blue, "Corner");
            var stats = new KeywordStats();
            stats.AddSector(goal);
            stats.AddSector(foul);
            stats.AddSector(corner);

            // Player counts 2 sectors, goal and foul, even though goal names two players. Values
            // are keyed by their full text in first-seen order. "Corner" has no category, so it
            // goes under the empty category, and red counts 2.
            Assert.Equal(3, stats.SectorCount);
            Assert.Equal(2, stats.CategoryMap["Player"].SectorCount);
            Assert.Equal(new[] { "Player|Smith", "Player|Jones" }, stats.CategoryMap["Player"].ValueMap.Keys);
            Assert.Equal(2, stats.FlatValueMap["Player|Smith"].SectorCount);
            Assert.Equal("Corner", stats.CategoryMap[""].ValueMap["Corner"].Name);
            Assert.Equal(2, stats.ColorTagMap[ColorTag.Red]);

            // Removing goal drops the values only it had, Jones and Period|1, and lowers Player
            // and red to 1 each.
            stats.RemoveSector(goal);

            Assert.Equal(1, stats.CategoryMap["Player"].SectorCount);
            Assert.False(stats.FlatValueMap.ContainsKey("Player|Jones"));
            Assert.False(stats.FlatValueMap.ContainsKey("Period|1"));
            Assert.Equal(1, stats.ColorTagMap[ColorTag.Red]);
        }

        [Fact]
        public void ValuesOfOneCategoryAreOredAndCategoriesAnded()
        {
            var a = Segment(ColorTag.Undefined, "Player|Smith", "Period|1");
            var b = Segment(ColorTag.Undefined, "Player|Jones", "Period|2");
            var c = Segment(ColorTag.Undefined, "Player|Jones", "Period|1");
            var full = new KeywordStats();
            foreach (var sector in new[] { a, b, c })
                full.AddSector(sector);

            var players = new KeywordStats();
            // Merging ORs the values of one category: Smith gives {a} and Jones gives {b, c}, so
            // players holds 3 sectors.
            players.MergeKeywordStats(full.CreateKeywordStats("Player|Smith"));
            players.MergeKeywordStats(full.CreateKeywordStats("Player|Jones"));
            var firstPeriod = full.CreateKeywordStats("Period|1");
            // Intersecting with Period|1, which is {a, c}, keeps a and c. Within that, Jones is
            // left only on c, so its count is 1.
            var common = KeywordStats.CreateCommonSectorsKeywordStats(players, firstPeriod);

            Assert.Equal(3, players.SectorCount);
            // Ordering by whether a sector is c puts a (false) before c (true), giving a fixed
            // order to compare.
            Assert.Equal(new[] { a, c }, common.FlatSectorMap.Keys.OrderBy(s => s == c));
            Assert.Equal(1, common.FlatValueMap["Player|Jones"].SectorCount);
        }

        /// <summary>
        /// The category is the part before the first '|' and the rest is the value, so
        /// "Zone|Left|Wing" gives Zone and "Left|Wing". With no '|', the category is empty.
        /// </summary>
        [Theory]
        [InlineData("Player|Smith", "Player", "Smith")]
        [InlineData("Corner", "", "Corner")]
        [InlineData("Zone|Left|Wing", "Zone", "Left|Wing")]
        public void AKeywordsEntryIdSplitsBackIntoItsCategoryAndValue(string text, string category, string value)
        {
            var keyword = new Keyword(text.Split('|'));

            // The entry id is the keyword's original text. CreateCategoryIdAndValue splits it
            // back, and GetKeyword rebuilds a keyword equal to the first.
            KeywordStats.GetKeywordComponents(keyword, out string entryId, out string categoryId, out _, out _, out string valueName);
            KeywordStats.CreateCategoryIdAndValue(entryId, out string splitCategory, out string splitValue);

            Assert.Equal(text, entryId);
            Assert.Equal((category, value), (categoryId, valueName));
            Assert.Equal((category, value), (splitCategory, splitValue));
            Assert.Equal(keyword, KeywordStats.GetKeyword(entryId));
        }
    }
}
