namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// How far the background creation of sector images has come: the images asked for and the
	/// images done since the last Reset.
	/// </summary>
	public class SectorCreationProgress
	{
		public int TotalImagesToCreateCount { get; set; }

		public int ImagesCreatedCount { get; set; }

		public void Reset()
		{
			TotalImagesToCreateCount = 0;
			ImagesCreatedCount = 0;
		}
	}
}
