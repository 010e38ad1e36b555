namespace VAST.Common
{
    /// <summary>
    /// Collection of extensions for GetSpecialFolder.
    /// </summary>
    public static class SpecialFolderHelper
    {
        /// <summary>
        /// Delegates to the platform resolver, which must be set before this is called.
        /// </summary>
        public static string GetPath(SpecialFolder specialFolder)
        {
            return VAST.Platform.Resolver.Current.GetSpecialFolderPath(specialFolder);
        }
    }
}
