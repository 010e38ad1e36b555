using System;

namespace Renmevik.Model.Data
{
	/// <summary>
	/// Data that has the same value at every time; DataHelper.SetValue replaces the value.
	/// </summary>
	public abstract class ConstData<T> : IData<T>, ICloneable
	{
		#region Constructors

		protected ConstData(T value)
		{
			m_value = value;
		}
		#endregion

		#region Public methods

		public T Value
		{
			get { return m_value; }
			set { m_value = value; }
		}

		public T GetValue(DataTime time)
		{
			return m_value;
		}

		/// <summary>
		/// A copy holding the same value, set apart from this one.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}
		#endregion

		#region Member variables
		private T m_value;
		#endregion
	}
}
