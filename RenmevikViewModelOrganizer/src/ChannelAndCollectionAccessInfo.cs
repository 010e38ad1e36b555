namespace Renmevik.ViewModel.Organizer
{
	/// <summary>
	/// One subscription of the signed-in user: access to a whole channel, or to one collection of
	/// a channel, with its access rights (a bit set; 128 is the download right) and state.
	/// </summary>
	public class ChannelAndCollectionAccessInfo
	{
		public enum AccessEnum
		{
			NoAccess,
			Read,
			Full
		}

		public enum SubscriptionStateEnum
		{
			Active,
			Expired
		}

		public long ChannelId { get; set; }
		public string ChannelName { get; set; }
		public string ChannelLogoUrl { get; set; }
		/// <summary>
		/// 0 for a channel-level subscription.
		/// </summary>
		public long CollectionId { get; set; }
		public string CollectionName { get; set; }
		public AccessEnum Access { get; set; }
		public SubscriptionStateEnum SubscriptionState { get; set; }
		public long AccessRightsValueAsLong { get; set; }

		public bool IsChannelAccess
		{
			get { return CollectionId == 0; }
		}

		public bool IsCollectionAccess
		{
			get { return CollectionId != 0; }
		}
	}
}
