/*
 * Exposes the application's size, reached through ISystemUIHandler.ApplicationInfo for view
 * models.
 */
using System.Windows;

namespace Renmevik.ViewModel
{
    public interface IApplicationInfo
    {
		Size ApplicationSize { get; }
	}
}
