using Renmevik.Common;
using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Session
{
	/// <summary>
	/// View model for manual editing of a keyword
	/// </summary>
	public class KeywordManualEditViewModel: ViewModelBase, IKeywordManualEditViewModel
	{
		/// <summary>
		/// Backing property for Head
		/// </summary>
		private string m_head;

		/// <summary>
		/// Backing property for Tail
		/// </summary>
		private string m_tail;

		/// <summary>
		/// Backing property for Keyword
		/// </summary>
		private Keyword m_keyword;

		/// <summary>
		/// Backing property for IsDirty
		/// </summary>
		private bool m_isDirty;

		public KeywordManualEditViewModel(Keyword keyword)
		{
			m_keyword = keyword;
			// Head and tail are set straight into the fields so building the row raises no change
			// and leaves it clean.
			SetHeadAndTail();
			m_isDirty = false;
		}

		/// <summary>
		/// Keyword handled by the view model
		/// </summary>
		public Keyword Keyword
		{
			get { return m_keyword; }
		}

		/// <summary>
		/// First entry of the handled keyword
		/// </summary>
		public string Head
		{
			get { return m_head; }
			set
			{
				m_head = value;
				IsDirty = true;
				RaisePropertyChanged("Head");
			}
		}

		/// <summary>
		/// Second entry of the handled keyword
		/// </summary>
		public string Tail
		{
			get { return m_tail; }
			set
			{
				m_tail = value;
				IsDirty = true;
				RaisePropertyChanged("Tail");
			}
		}

		/// <summary>
		/// Indicates whether the edited content differs from the original one.
		/// </summary>
		public bool IsDirty
		{
			get { return m_isDirty; }
			private set
			{
				m_isDirty = value;
				RaisePropertyChanged("IsDirty");
			}
		}

		/// <summary>
		/// Saves the head and tail from the text boxes to the keyword.
		/// </summary>
		public void SaveEditedContent()
		{
			// The keyword keeps its entries before the last two and then takes head and tail in
			// place of the last two; empty parts are dropped.
			var kept = new System.Collections.Generic.List<string>();
			for (int i = 0; i < m_keyword.Count - 2; i++)
			{
				kept.Add(m_keyword[i]);
			}
			m_keyword.Clear();
			foreach (string entry in kept)
			{
				m_keyword.Add(entry);
			}
			if (!string.IsNullOrEmpty(m_head))
			{
				m_keyword.Add(m_head);
			}
			if (!string.IsNullOrEmpty(m_tail))
			{
				m_keyword.Add(m_tail);
			}
			IsDirty = false;
		}

		/// <summary>
		/// Sets head and tail depending on the count of keyword entries.
		/// </summary>
		private void SetHeadAndTail()
		{
			// A null keyword yields empty head and tail, but SaveEditedContent would then throw on
			// the null keyword.
			if (m_keyword == null || m_keyword.Count == 0)
			{
				// keyword is empty
				m_head = string.Empty;
				m_tail = string.Empty;
			}
			else if (m_keyword.Count == 1)
			{
				// keyword has only one entry
				m_head = m_keyword[0];
				m_tail = string.Empty;
			}
			else
			{
				// head is content of 2nd last entry, tail the content of last entry
				int count = m_keyword.Count;
				// For entries "A", "B", "C", count is 3, so head is "B" and tail is "C"; "A" is
				// not shown.
				m_head = m_keyword[count - 2];
				m_tail = m_keyword[count - 1];
			}
		}
	}
}
