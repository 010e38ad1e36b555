using System.Collections.Generic;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// One keyword value of a category and the sectors that carry it. Id is the value's
	/// keywordValueStatsEntryId (category and value together), Name the value as shown.
	/// </summary>
	public class KeywordValueStatsEntry
	{
		public KeywordValueStatsEntry(string id, string name)
		{
			Id = id;
			Name = name;
			Sectors = new HashSet<IPresenterItemSector>();
		}

		public string Id { get; private set; }

		public string Name { get; private set; }

		public HashSet<IPresenterItemSector> Sectors { get; private set; }

		public int SectorCount
		{
			get { return Sectors.Count; }
		}
	}
}
