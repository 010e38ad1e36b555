using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// One curve of a data graph: the values of Data, drawn between DataMin (bottom) and DataMax
	/// (top).
	/// </summary>
	public class DataGraphChannel
	{
		#region Constructors

		public DataGraphChannel(IData<double> data, double dataMin, double dataMax)
		{
			Data = data;
			m_dataMin = dataMin;
			m_dataMax = dataMax;
		}
		#endregion

		#region Public methods

		public IData<double> Data { get; set; }
		public LineAttribute LineAttribute { get; set; }
		public DataGraphChannelTempFlags TempFlags { get; set; }

		public void GetDataRange(out double dataMin, out double dataMax)
		{
			dataMin = m_dataMin;
			dataMax = m_dataMax;
		}
		#endregion

		#region Member variables
		private double m_dataMin;
		private double m_dataMax;
		#endregion
	}
}
