using System;

namespace Renmevik.Model.Data
{
	public static class DataHelper
	{
		/// <summary>
		/// Sets the value of data at the given time. Only constant data holds a value that can be
		/// set; any other data throws, as its value is computed.
		/// </summary>
		public static void SetValue<T>(IData<T> data, DataTime time, T value)
		{
			var constData = data as ConstData<T>;
			if (constData == null)
				throw new InvalidOperationException("DataHelper.SetValue: data is not constant data");

			constData.Value = value;
		}
	}
}
