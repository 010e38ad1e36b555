using System;

namespace Renmevik.Model.Data
{
	/// <summary>
	/// A value received from a data source device; ValueType must match the stream's DataType.
	/// </summary>
	public interface IDataValue
	{
		Type ValueType { get; }
	}
}
