namespace Renmevik.Model.Data
{
	/// <summary>
	/// Data whose value is computed from another data item at the same time.
	/// </summary>
	public abstract class ConverterData<TIn, TOut> : IData<TOut>
	{
		#region Constructors

		protected ConverterData(IData<TIn> inputData)
		{
			m_inputData = inputData;
		}
		#endregion

		#region Public methods

		public IData<TIn> InputData
		{
			get { return m_inputData; }
		}

		public abstract TOut GetValue(DataTime time);
		#endregion

		#region Member variables
		private IData<TIn> m_inputData;
		#endregion
	}
}
