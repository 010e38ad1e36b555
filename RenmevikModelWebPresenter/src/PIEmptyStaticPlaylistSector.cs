using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// A sector of a static playlist whose segment is not on the server (any more): it keeps the
	/// playlist item, shows its name, and does not play.
	/// </summary>
	public class PIEmptyStaticPlaylistSector : PIPlaylistSector, IStaticPlaylistSector, IStaticPlaylistItemBasicOwner
	{
		private readonly StaticPlaylistItemBasic m_staticPlaylistItemBasic;

		public PIEmptyStaticPlaylistSector(long id, StaticPlaylistItemBasic staticPlaylistItemBasic)
			: base(id, null)
		{
			m_staticPlaylistItemBasic = staticPlaylistItemBasic;
			m_contentReference = staticPlaylistItemBasic.Reference;
		}

		public StaticPlaylistItemBasic StaticPlaylistItemBasic
		{
			get { return m_staticPlaylistItemBasic; }
		}

		public DCPReference OriginalReference { get; set; }

		public override string Name
		{
			get { return m_staticPlaylistItemBasic.Name; }
			set { m_staticPlaylistItemBasic.Name = value; }
		}
	}
}
