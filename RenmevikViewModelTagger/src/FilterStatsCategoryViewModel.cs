/*
 * Holds one category's display state for binding: each setter raises a change only when the value
 * really differs, and Ratio is recomputed on every read from Count and the parent's SectorCount.
 * Values is a plain list that callers fill and edit directly, so changes to it are announced only
 * by Sort.
 */
using System.Collections.Generic;
using Renmevik.Common;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// One keyword category of the filter panel, with its values. Ratio is its sector count over
	/// the sectors the filter panel shows.
	/// </summary>
	public class FilterStatsCategoryViewModel : BindableObject, IFilterStatsCategoryViewModel
	{
		private bool m_isVisible;
		private bool m_isExpanded;
		private int m_count;
		private int m_visibleValuesCount;

		public FilterStatsCategoryViewModel(string categoryId, string name, bool isExpanded, IFilterStatsViewModel parent)
		{
			CategoryId = categoryId;
			Name = name;
			m_isExpanded = isExpanded;
			Parent = parent;
			Values = new List<IFilterStatsValueViewModel>();
		}

		public string CategoryId { get; private set; }

		public string Name { get; private set; }

		public IFilterStatsViewModel Parent { get; private set; }

		public List<IFilterStatsValueViewModel> Values { get; private set; }

		public bool IsVisible
		{
			get { return m_isVisible; }
			set
			{
				if (m_isVisible == value) return;
				m_isVisible = value;
				RaisePropertyChanged("IsVisible");
			}
		}

		public bool IsExpanded
		{
			get { return m_isExpanded; }
			set
			{
				if (m_isExpanded == value) return;
				m_isExpanded = value;
				RaisePropertyChanged("IsExpanded");
			}
		}

		public int Count
		{
			get { return m_count; }
			set
			{
				if (m_count == value) return;
				m_count = value;
				RaisePropertyChanged("Count");
				// Ratio has no field of its own, so a Count change must also announce it. A change
				// to the parent's SectorCount alone raises nothing here.
				RaisePropertyChanged("Ratio");
			}
		}

		public double Ratio
		{
			get
			{
				int total = Parent.SectorCount;
				// A zero or negative total gives 0 instead of dividing. For example, Count 3 over
				// SectorCount 12 gives 0.25.
				return total > 0 ? (double)m_count / total : 0;
			}
		}

		public int VisibleValuesCount
		{
			get { return m_visibleValuesCount; }
			set
			{
				if (m_visibleValuesCount == value) return;
				m_visibleValuesCount = value;
				RaisePropertyChanged("VisibleValuesCount");
			}
		}

		public void Sort(IComparer<IFilterStatsValueViewModel> comparer)
		{
			// The list is reordered in place and keeps its identity, so the Values notice is what
			// tells bindings to re-read the order. List.Sort is not stable, so values that compare
			// equal may swap.
			Values.Sort(comparer);
			RaisePropertyChanged("Values");
		}
	}
}
