using System;

namespace Renmevik.Model.Data
{
	/// <summary>
	/// A stream of timestamped values of one type, recorded from a data source device.
	/// </summary>
	public interface IDataStream
	{
		Type DataType { get; }
		void AddDataValue(long timestamp, IDataValue value);
		/// <summary>
		/// No value after timestamp is taken any more.
		/// </summary>
		void FreezeAfter(long timestamp);
	}
}
