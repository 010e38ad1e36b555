namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// The names of the <see cref="IAudioAnnotationPlayerAndRecorderViewModel"/> properties, as PropertyChanged raises them.
    /// </summary>
    public static class IAudioAnnotationPlayerAndRecorderViewModelNames
    {
        public const string IsPlaying = nameof(IAudioAnnotationPlayerAndRecorderViewModel.IsPlaying);
        public const string IsPlayingEnabled = nameof(IAudioAnnotationPlayerAndRecorderViewModel.IsPlayingEnabled);
    }
}
