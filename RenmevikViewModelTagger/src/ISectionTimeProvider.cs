/*
 * Reports whether the section time needs correcting, and supplies it as a DataTime.
 */
using Renmevik.Model.Data;

namespace Renmevik.ViewModel.Tagger
{
	public interface ISectionTimeProvider
	{
		#region Methods

		bool MustCorrectSectionTime();

		DataTime GetSectionTime();

		#endregion Methods
	}
}
