namespace Renmevik.Application.EasyCaptureBase
{
    /// <summary>
    /// A channel (content pool) of the branded navigation, as its menu shows it.
    /// </summary>
    public class MDContentPoolInfo
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string LogoUrl { get; set; }
    }
}
