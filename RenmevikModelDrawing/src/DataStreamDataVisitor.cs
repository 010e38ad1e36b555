/*
 * A visitor that looks at data items and, for each IDataStreamData, finds the stream whose tag is
 * its DataStreamId in the data source manager and attaches that stream to it.
 */
using System.Linq;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Visitor that replaces DataStreamData by PropData, copying the values from the
	/// IDataStream datasource.
	/// </summary>
	public class DataStreamDataVisitor : DataPropertyVisitorBase
	{
		#region Constructors

		public DataStreamDataVisitor(IDataSourceManager datasourceManager)
			: base()
		{
			m_dsManager = datasourceManager;
		}
		#endregion

		#region Overridden methods
		/// <summary>
		/// Nothing is changed when there is no manager, when the data is not stream data, or when
		/// no stream matches the tag. In that case any stream already attached is kept.
		/// </summary>
		protected override void VisitDataProtected(IData data)
		{
			if (m_dsManager == null)
				return;

			var dsData = data as IDataStreamData;
			if (dsData == null)
				return;

			var ds = m_dsManager.GetDataStreamFromTag(dsData.DataStreamId);
			if (ds == null)
				return;

			dsData.DataStream = ds;
		}
		#endregion

		#region private interface
		private IDataSourceManager m_dsManager;
		#endregion
	}
}
