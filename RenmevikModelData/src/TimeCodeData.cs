using System;

namespace Renmevik.Model.Data
{
	/// <summary>
	/// Text showing the time elapsed since RefTime, in reference time units (1e7 per second),
	/// as [-]hh:mm:ss.ff.
	/// </summary>
	public class TimeCodeData : IData<string>
	{
		#region Constructors

		public TimeCodeData(long refTime)
		{
			m_refTime = refTime;
		}
		#endregion

		#region Public methods

		public long RefTime
		{
			get { return m_refTime; }
			set { m_refTime = value; }
		}

		public string GetValue(DataTime time)
		{
			long delta = time.Time - m_refTime;
			string sign = delta < 0 ? "-" : "";
			var span = TimeSpan.FromTicks(System.Math.Abs(delta));
			return sign + span.ToString(@"hh\:mm\:ss\.ff");
		}
		#endregion

		#region Member variables
		private long m_refTime;
		#endregion
	}
}
