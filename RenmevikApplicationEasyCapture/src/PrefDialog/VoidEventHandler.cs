/*
 * Parameterless void callback type for events that carry no data.
 */
namespace Renmevik.Application.EasyCapture.PrefDialog
{
    public delegate void VoidEventHandler();
}
