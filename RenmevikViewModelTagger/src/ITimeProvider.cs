/*
 * Supplies the current time as a DataTime.
 */
using Renmevik.Model.Data;

namespace Renmevik.ViewModel.Tagger
{
	public interface ITimeProvider
	{
		DataTime GetTime();
	}
}
