using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Keyword statistics of a set of sectors: per category and per value, the sectors that carry
	/// them, and per colour the number of segments. A keyword's first component is its category
	/// and the rest its value (a one-component keyword has the empty category); its
	/// keywordValueStatsEntryId is the keyword's text form, "Category|Value".
	/// </summary>
	public class KeywordStats
	{
		private readonly Dictionary<IPresenterItemSector, List<string>> m_sectorEntryIds;
		private readonly Dictionary<IPresenterItemSector, ColorTag> m_sectorColors;

		public KeywordStats()
		{
			CategoryMap = new Dictionary<string, KeywordCategoryStatsEntry>();
			FlatValueMap = new Dictionary<string, KeywordValueStatsEntry>();
			FlatSectorMap = new Dictionary<IPresenterItemSector, int>();
			ColorTagMap = new Dictionary<ColorTag, int>();
			m_sectorEntryIds = new Dictionary<IPresenterItemSector, List<string>>();
			m_sectorColors = new Dictionary<IPresenterItemSector, ColorTag>();
		}

		#region Properties

		/// <summary>
		/// categoryId to category entry.
		/// </summary>
		public Dictionary<string, KeywordCategoryStatsEntry> CategoryMap { get; private set; }

		/// <summary>
		/// keywordValueStatsEntryId to value entry, over all categories.
		/// </summary>
		public Dictionary<string, KeywordValueStatsEntry> FlatValueMap { get; private set; }

		/// <summary>
		/// Every sector counted, with the number of keyword values it carries.
		/// </summary>
		public Dictionary<IPresenterItemSector, int> FlatSectorMap { get; private set; }

		/// <summary>
		/// Colour to the number of segments of that colour.
		/// </summary>
		public Dictionary<ColorTag, int> ColorTagMap { get; private set; }

		public int SectorCount
		{
			get { return FlatSectorMap.Count; }
		}

		#endregion

		#region Sectors

		public void AddDocument(IPresenterItemDocument document)
		{
			foreach (IPresenterItemSection section in document.SectionList)
			{
				foreach (IPresenterItemSector sector in section.SectorList)
				{
					AddSector(sector);
				}
			}
		}

		/// <summary>
		/// Counts the sector with its keywords and colour; a sector already counted is counted
		/// again from its current keywords.
		/// </summary>
		public void AddSector(IPresenterItemSector sector)
		{
			if (FlatSectorMap.ContainsKey(sector))
			{
				RemoveSector(sector);
			}

			var entryIds = new List<string>();
			if (!sector.IsKeywordListNull && sector.KeywordList != null)
			{
				foreach (Keyword keyword in sector.KeywordList)
				{
					if (keyword == null || keyword.IsEmpty)
						continue;

					string entryId, categoryId, categoryName, valueId, valueName;
					GetKeywordComponents(keyword, out entryId, out categoryId, out categoryName, out valueId, out valueName);
					if (entryIds.Contains(entryId))
						continue;
					entryIds.Add(entryId);

					KeywordCategoryStatsEntry categoryEntry;
					if (!CategoryMap.TryGetValue(categoryId, out categoryEntry))
					{
						categoryEntry = new KeywordCategoryStatsEntry(categoryId, categoryName);
						CategoryMap.Add(categoryId, categoryEntry);
					}
					KeywordValueStatsEntry valueEntry;
					if (!FlatValueMap.TryGetValue(entryId, out valueEntry))
					{
						valueEntry = new KeywordValueStatsEntry(entryId, valueName);
						FlatValueMap.Add(entryId, valueEntry);
						categoryEntry.ValueMap.Add(entryId, valueEntry);
					}
					valueEntry.Sectors.Add(sector);
					int count;
					categoryEntry.Sectors.TryGetValue(sector, out count);
					categoryEntry.Sectors[sector] = count + 1;
				}
			}
			m_sectorEntryIds[sector] = entryIds;
			FlatSectorMap[sector] = entryIds.Count;

			IPresenterItemSegment segment = sector as IPresenterItemSegment;
			if (segment != null)
			{
				ColorTag color = segment.Color;
				m_sectorColors[sector] = color;
				int colorCount;
				ColorTagMap.TryGetValue(color, out colorCount);
				ColorTagMap[color] = colorCount + 1;
			}
		}

		public void UpdateSector(IPresenterItemSector sector)
		{
			AddSector(sector);
		}

		/// <summary>
		/// Takes the sector out with what it was counted with; values and categories left with no
		/// sector are dropped.
		/// </summary>
		public void RemoveSector(IPresenterItemSector sector)
		{
			List<string> entryIds;
			if (!m_sectorEntryIds.TryGetValue(sector, out entryIds))
				return;

			foreach (string entryId in entryIds)
			{
				string categoryId, valueId;
				CreateCategoryIdAndValue(entryId, out categoryId, out valueId);
				KeywordValueStatsEntry valueEntry = FlatValueMap[entryId];
				KeywordCategoryStatsEntry categoryEntry = CategoryMap[categoryId];
				valueEntry.Sectors.Remove(sector);
				if (valueEntry.SectorCount == 0)
				{
					FlatValueMap.Remove(entryId);
					categoryEntry.ValueMap.Remove(entryId);
				}
				int count = categoryEntry.Sectors[sector] - 1;
				if (count > 0)
					categoryEntry.Sectors[sector] = count;
				else
					categoryEntry.Sectors.Remove(sector);
				if (categoryEntry.ValueMap.Count == 0)
					CategoryMap.Remove(categoryId);
			}
			m_sectorEntryIds.Remove(sector);
			FlatSectorMap.Remove(sector);

			ColorTag color;
			if (m_sectorColors.TryGetValue(sector, out color))
			{
				m_sectorColors.Remove(sector);
				int colorCount = ColorTagMap[color] - 1;
				if (colorCount > 0)
					ColorTagMap[color] = colorCount;
				else
					ColorTagMap.Remove(color);
			}
		}

		#endregion

		#region Combining

		/// <summary>
		/// The statistics of the sectors that carry the given value.
		/// </summary>
		public KeywordStats CreateKeywordStats(string keywordValueStatsEntryId)
		{
			var stats = new KeywordStats();
			KeywordValueStatsEntry valueEntry;
			if (FlatValueMap.TryGetValue(keywordValueStatsEntryId, out valueEntry))
			{
				foreach (IPresenterItemSector sector in valueEntry.Sectors)
				{
					stats.AddSector(sector);
				}
			}
			return stats;
		}

		/// <summary>
		/// Adds the sectors of other that this does not count yet (a union).
		/// </summary>
		public void MergeKeywordStats(KeywordStats other)
		{
			foreach (IPresenterItemSector sector in other.FlatSectorMap.Keys)
			{
				if (!FlatSectorMap.ContainsKey(sector))
				{
					AddSector(sector);
				}
			}
		}

		/// <summary>
		/// The statistics of the sectors that both count (an intersection).
		/// </summary>
		public static KeywordStats CreateCommonSectorsKeywordStats(KeywordStats stats1, KeywordStats stats2)
		{
			var stats = new KeywordStats();
			foreach (IPresenterItemSector sector in stats1.FlatSectorMap.Keys)
			{
				if (stats2.FlatSectorMap.ContainsKey(sector))
				{
					stats.AddSector(sector);
				}
			}
			return stats;
		}

		#endregion

		#region Keyword ids

		/// <summary>
		/// Splits a keyword into its category (first component; empty for a one-component
		/// keyword) and value (the rest), and names its entry by its text form.
		/// </summary>
		public static void GetKeywordComponents(Keyword keyword, out string keywordValueStatsEntryId, out string categoryId, out string categoryName, out string valueId, out string valueName)
		{
			if (keyword.Count > 1)
			{
				categoryName = keyword[0] ?? string.Empty;
				valueName = string.Join(KeywordList.COMPONENT_SEPARATOR.ToString(), keyword.GetRange(1, keyword.Count - 1));
			}
			else
			{
				categoryName = string.Empty;
				valueName = keyword.Count == 1 ? keyword[0] ?? string.Empty : string.Empty;
			}
			categoryId = categoryName;
			valueId = valueName;
			keywordValueStatsEntryId = categoryName.Length > 0 ? categoryName + KeywordList.COMPONENT_SEPARATOR + valueName : valueName;
		}

		public static void CreateCategoryIdAndValue(string keywordValueStatsEntryId, out string categoryId, out string valueId)
		{
			int separator = keywordValueStatsEntryId.IndexOf(KeywordList.COMPONENT_SEPARATOR);
			if (separator < 0)
			{
				categoryId = string.Empty;
				valueId = keywordValueStatsEntryId;
			}
			else
			{
				categoryId = keywordValueStatsEntryId.Substring(0, separator);
				valueId = keywordValueStatsEntryId.Substring(separator + 1);
			}
		}

		/// <summary>
		/// The keyword a keywordValueStatsEntryId names.
		/// </summary>
		public static Keyword GetKeyword(string keywordValueStatsEntryId)
		{
			return new Keyword(keywordValueStatsEntryId.Split(KeywordList.COMPONENT_SEPARATOR));
		}

		#endregion
	}
}
