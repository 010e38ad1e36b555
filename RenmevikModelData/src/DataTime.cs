namespace Renmevik.Model.Data
{
	/// <summary>
	/// The time at which data is read: Time is the time base of the node's group, Time2 the
	/// node's own time (long.MinValue when undefined).
	/// </summary>
	public struct DataTime
	{
		#region Constructors

		public DataTime(long time, long time2)
		{
			m_time = time;
			m_time2 = time2;
		}
		#endregion

		#region Public members

		public static readonly DataTime Zero = new DataTime(0, long.MinValue);

		public long Time
		{
			get { return m_time; }
		}

		public long Time2
		{
			get { return m_time2; }
		}
		#endregion

		#region Member variables
		private long m_time;
		private long m_time2;
		#endregion
	}
}
