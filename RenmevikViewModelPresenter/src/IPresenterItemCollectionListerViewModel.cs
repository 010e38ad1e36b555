using System;
using System.Collections.Generic;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Presenter
{
	/// <summary>
	/// Lists the collections the user can manage: the device's own collection (the first one not
	/// bound to the server) apart, the others sorted, and the collection chosen in the list.
	/// </summary>
	public interface IPresenterItemCollectionListerViewModel : IContentListerViewModel, IDisposable
	{
		#region Properties

		/// <summary>
		/// The listed collections, the device's own left out; null until they are retrieved.
		/// </summary>
		IList<IPresenterItemCollection> PresenterItemCollectionList { get; }

		/// <summary>
		/// The device's own collection (not bound to the server), or null.
		/// </summary>
		IPresenterItemCollection LocalPresenterItemCollection { get; }

		/// <summary>
		/// The collection chosen in the list.
		/// </summary>
		IPresenterItemCollection SelectedPICollection { get; set; }

		bool IsActive { get; }

		#endregion Properties

		#region Methods

		void SortAlphaAZ();

		void SortAlphaZA();

		void SortMostContent();

		#endregion Methods
	}
}
