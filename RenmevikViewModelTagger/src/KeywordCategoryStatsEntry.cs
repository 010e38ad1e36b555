using System.Collections.Generic;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// One keyword category: its values (by keywordValueStatsEntryId) and the sectors that carry
	/// any of them, each counted once.
	/// </summary>
	public class KeywordCategoryStatsEntry
	{
		public KeywordCategoryStatsEntry(string id, string name)
		{
			Id = id;
			Name = name;
			ValueMap = new Dictionary<string, KeywordValueStatsEntry>();
			Sectors = new Dictionary<IPresenterItemSector, int>();
		}

		public string Id { get; private set; }

		public string Name { get; private set; }

		public Dictionary<string, KeywordValueStatsEntry> ValueMap { get; private set; }

		/// <summary>
		/// Each sector with the number of this category's values it carries.
		/// </summary>
		public Dictionary<IPresenterItemSector, int> Sectors { get; private set; }

		public int SectorCount
		{
			get { return Sectors.Count; }
		}
	}
}
