/*
 * Settings contract with one read-only flag telling whether sharing is activated.
 */
namespace Renmevik.ViewModel.Session
{
    public interface IFeatureSettings : ISettings
    {
        bool IsSharingActivated { get; }
    }
}
