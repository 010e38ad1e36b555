/*
 * Binds one playlist to a RecyclerView row. Setting Playlist moves the PropertyChanged
 * subscription from the old playlist's extension view model to the new one, then fills the name,
 * description, date, thumbnail and the clips or playlists container. Clicks report the row's
 * adapter position through the callback given at construction. The loading indicator follows the
 * view model's IsCurrent flag, both on bind and whenever that property changes.
 */
using System;
using System.ComponentModel;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using Square.Picasso;


namespace Renmevik.Application.EasyCapture
{
	internal class PlaylistListItemViewHolder : RecyclerView.ViewHolder, Picasso.IListener
	{
		private Renmevik.Model.Presenter.IPlaylistBase m_playlist = null;

		private View m_itemView;
		private Action<int> m_clickCallback;


		public View Separator { get; private set; }

		public PlaylistListItemViewHolder(View itemView, Action<int> onItemClicked) : base (itemView)
		{
			this.m_itemView = itemView;
			this.Separator = itemView.FindViewById<View>(Resource.Id.separator);
			m_clickCallback = onItemClicked;
			itemView.Click += OnClickSelf;
		}

		void OnClickSelf(object sender, EventArgs e)
		{
			// The position is read at click time, so a row that moved since binding reports where
			// it is now; it can be RecyclerView.NO_POSITION (-1) while the row is being removed.
			m_clickCallback?.Invoke(BindingAdapterPosition);
		}

		/// <summary>
		/// Constructor the Xamarin runtime uses to wrap an existing Java instance.
		/// </summary>
		protected PlaylistListItemViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}


		public Renmevik.Model.Presenter.IPlaylistBase Playlist
		{
			get => this.m_playlist;
			set
			{
				// Detach from the previous view model first, or a recycled holder would keep
				// reacting to the old playlist's changes.
				if (m_playlist?.Extension is Renmevik.ViewModel.Presenter.IPresenterItemPlaylistBaseViewModel playlistViewModel)
					playlistViewModel.PropertyChanged -= OnPlaylistViewModelPropertyChanged;

				m_playlist = value;

				if (m_playlist?.Extension is Renmevik.ViewModel.Presenter.IPresenterItemPlaylistBaseViewModel playlistViewModel1)
					playlistViewModel1.PropertyChanged += OnPlaylistViewModelPropertyChanged;

				ViewModelToView();
			}
		}

		public bool ShowIsLoading
		{
			set
			{
				// Invisible rather than Gone, so the indicator keeps its space in the layout.
				var isLoading = m_itemView.FindViewById<View>(Resource.Id.is_loading);
				if (isLoading != null)
					isLoading.Visibility = value ? ViewStates.Visible : ViewStates.Invisible;
			}
		}

		private void OnPlaylistViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only IsCurrent changes matter here; every other property change is ignored.
			if (Renmevik.Common.BindableObject.IsProperty(sender, e,
					nameof(Renmevik.ViewModel.Presenter.IPresenterItemPlaylistBaseViewModel.IsCurrent)))
			{
				UpdateLoadingStatus();
				return;
			}
		}

		void UpdateLoadingStatus()
		{
			var playlistViewModel =
				(m_playlist?.Extension as Renmevik.ViewModel.Presenter.IPresenterItemPlaylistBaseViewModel);
			ShowIsLoading = playlistViewModel != null && playlistViewModel.IsCurrent;
		}

		private void ViewModelToView()
		{
			// With a null playlist the subscription is already cleared, but the views keep
			// whatever they last showed.
			if (m_playlist == null)
				return;

			var name = m_itemView.FindViewById<TextView>(Resource.Id.name);
			if (name != null)
				name.Text = m_playlist.Name;

			var description = m_itemView.FindViewById<TextView>(Resource.Id.description);
			if (description != null)
				description.Text = m_playlist.Description;

			var dateTime = m_itemView.FindViewById<TextView>(Resource.Id.date);
			if (dateTime != null)
			{
				// On small or normal screens the date is hidden but its text is still filled.
				dateTime.Visibility = MonoX.ScreenLayout.IsSmallOrNormal(m_itemView.Context.Resources)
					? ViewStates.Gone
					: ViewStates.Visible;
				// Formats the local modified date in the long "D" pattern, removes the DayOfWeek
				// enum name and trims leftover commas and spaces from both ends; the enum name is
				// English, so it is removed only where the culture prints it that way.
				dateTime.Text = Renmevik.Common.DataFormatter
					.FormatDateTime(m_playlist.ModifiedDate.ToLocalTime(), "{0:D}",
						System.Globalization.CultureInfo.CurrentCulture)
					.Replace(m_playlist.ModifiedDate.ToLocalTime().DayOfWeek.ToString(), "")
					.Trim(new char[] { ',', ' ' });
			}
			
			var thumbnailImage = m_itemView.FindViewById<ImageView>(Resource.Id.thumbnail);
			if (thumbnailImage != null)
			{
				// Picasso shows the placeholder while loading and the error drawable if loading
				// fails.
				Picasso.With(thumbnailImage.Context)
					.Load(m_playlist.Thumbnail)
					.Fit()
					.CenterCrop()
					.Placeholder(Resource.Drawable.event_video_gallery_empty)
					.Error(Resource.Drawable.video_gallery_error_400x400)
					.Into(thumbnailImage);
			}
			
			var clipsContainer = m_itemView.FindViewById<ViewGroup>(Resource.Id.list_container_clips);
			var playlistsContainer = m_itemView.FindViewById<ViewGroup>(Resource.Id.list_container_playlists);

			// Static playlists show their total item count in the clips container; any other
			// playlist shows the playlists container instead.
			if (m_playlist is Renmevik.Model.Presenter.IStaticPlaylist pl)
			{
				clipsContainer.Visibility = ViewStates.Visible;
				playlistsContainer.Visibility = ViewStates.Invisible;

				var textViewClipsCount = m_itemView.FindViewById<TextView>(Resource.Id.items_count);
				textViewClipsCount.Text = pl.TotalItemsCount.ToString();
			}
			else
			{
				clipsContainer.Visibility = ViewStates.Invisible;
				playlistsContainer.Visibility = ViewStates.Visible;
			}

			// Recomputed on every bind because a recycled holder may still show the previous row's
			// loading state.
			UpdateLoadingStatus();
		}

		public void OnImageLoadFailed(Picasso picasso, global::Android.Net.Uri uri, Java.Lang.Exception exception)
		{
			
		}
	}
}
