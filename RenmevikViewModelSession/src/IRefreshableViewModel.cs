/*
 * A service view model that refreshes when CanRefresh allows it.
 */
using Renmevik.Model.Session;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Session
{
	public interface IRefreshableViewModel : IServiceViewModel
	{
		bool CanRefresh { get; }
		void Refresh();
	}
}
