namespace Renmevik.Application.EasyCaptureBase
{
    /// <summary>
    /// Identifies the branded product (on Android its package name) for the branded navigation.
    /// </summary>
    public class ProductInfo
    {
        public string ProductId { get; set; }
    }
}
