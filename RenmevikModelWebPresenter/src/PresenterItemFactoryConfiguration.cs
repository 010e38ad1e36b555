namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// What the matches, scenes and segments that a presenter item factory creates can do.
	/// </summary>
	public class PresenterItemFactoryConfiguration
	{
		public PresenterItemFactoryConfiguration()
		{
			MatchConfiguration = PIMatch.Configuration.All;
			SceneConfiguration = PIScene.Configuration.All;
			SegmentConfiguration = PISegment.Configuration.All;
		}

		public PIMatch.Configuration MatchConfiguration { get; set; }
		public PIScene.Configuration SceneConfiguration { get; set; }
		public PISegment.Configuration SegmentConfiguration { get; set; }
	}
}
