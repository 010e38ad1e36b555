namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// What the presenter items do with the drawings of a document, as the application sets it
    /// when it opens a document in the tagger.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// The view ranks that the data model may show as more views of a scene; null: none
        /// unlocked beyond the scene's own.
        /// </summary>
        public static int[] UnlockedMultiViewRanksForDataModel { get; set; }

        /// <summary>
        /// Whether the drawings made on the scenes of a server's (remote) document are saved to
        /// it when the tagger closes the document.
        /// </summary>
        public static bool SaveSceneDrawingsOnRemoteDocuments { get; set; }

        /// <summary>
        /// Whether the drawings made on the device before a remote document was loaded join the
        /// document's own drawings of the view (else the document's own are kept alone).
        /// </summary>
        public static bool MergeTempIntoLibrarySceneDrawingsOnRemoteDocuments { get; set; } = true;
    }
}
