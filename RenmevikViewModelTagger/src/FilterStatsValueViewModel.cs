using Renmevik.Common;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// One keyword value of the filter panel. Checking it applies it as a filter (unchecking
	/// removes the filter); UpdateIsChecked only shows the state. Ratio is its sector count over
	/// the sectors shown, GlobalRatio over all the sectors counted.
	/// </summary>
	public class FilterStatsValueViewModel : BindableObject, IFilterStatsValueViewModel
	{
		private bool m_isVisible;
		private bool m_isChecked;
		private int m_count;

		public FilterStatsValueViewModel(string valueId, string name, IFilterStatsCategoryViewModel parent)
		{
			ValueId = valueId;
			Name = name;
			Parent = parent;
		}

		public string ValueId { get; private set; }

		public string Name { get; private set; }

		public IFilterStatsCategoryViewModel Parent { get; private set; }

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

		public int Count
		{
			get { return m_count; }
			set
			{
				if (m_count == value) return;
				m_count = value;
				RaisePropertyChanged("Count");
				RaisePropertyChanged("Ratio");
				RaisePropertyChanged("GlobalRatio");
			}
		}

		public double Ratio
		{
			get
			{
				int total = Parent.Parent.SectorCount;
				return total > 0 ? (double)m_count / total : 0;
			}
		}

		public double GlobalRatio
		{
			get
			{
				int total = Parent.Parent.FullStats.SectorCount;
				return total > 0 ? (double)m_count / total : 0;
			}
		}

		public bool IsChecked
		{
			get { return m_isChecked; }
			set
			{
				if (m_isChecked == value) return;
				UpdateIsChecked(value);
				if (value)
					Parent.Parent.AddFilter(ValueId);
				else
					Parent.Parent.RemoveFilter(ValueId);
			}
		}

		/// <summary>
		/// Shows the checked state without adding or removing the filter.
		/// </summary>
		public void UpdateIsChecked(bool isChecked)
		{
			if (m_isChecked == isChecked) return;
			m_isChecked = isChecked;
			RaisePropertyChanged("IsChecked");
		}
	}
}
