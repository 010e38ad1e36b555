namespace Renmevik.ViewModel.Organizer
{
	/// <summary>
	/// What a share item shares: a navigation header (a keyword of the navigation path), or the
	/// listed items that are no navigation item.
	/// </summary>
	public enum ShareItemTypeEnum
	{
		Header,
		NonNavItem
	}
}
