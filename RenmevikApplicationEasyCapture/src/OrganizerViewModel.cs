/*
 * Declares a public class with no members, so instances carry no state or behaviour.
 */
using Renmevik.Library.Web;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Organizer;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;
using System.Runtime.CompilerServices;

namespace Renmevik.Application.EasyCapture
{
	public class OrganizerViewModel
	{
	}

}
