/*
 * A visitor that keeps the first measure it meets whose IsReference matches the flag given to the
 * constructor. It ignores every later measure. FoundMeasure stays null if no measure matched.
 */
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Find the first reference measure
	/// </summary>
	public class FindMeasureVisitor : GroupVisitor, IVisitor<IMeasure>
	{
		#region Constructors

		public FindMeasureVisitor(bool findReference)
			: base()
		{
			m_findReference = findReference;
		}
		#endregion

		#region IVisitor Members
		public void Visit(IMeasure measure)
		{
			if (m_foundMeasure != null)
				return; // already found
			if (measure.IsReference == m_findReference)
				m_foundMeasure = measure;
		}

		#endregion

		#region Public methods
		public IMeasure FoundMeasure
		{
			get
			{
				return m_foundMeasure;
			}
		}
		#endregion

		#region private interface
		private bool m_findReference;
		private IMeasure m_foundMeasure;

		#endregion
	}
}
