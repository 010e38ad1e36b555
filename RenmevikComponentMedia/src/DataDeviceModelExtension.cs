/*
 * Turns a data device model into the label shown to users. Each known model maps to a fixed
 * string, and any other value, Unknown included, yields "Unknown".
 */
using System.ComponentModel;

namespace Renmevik.Component.Media
{
    public static class DataDeviceModelExtension
    {
        public static string ToDisplayName(this DataDeviceModel value)
        {
            switch (value)
            {
                case DataDeviceModel.AsiFieldWiz:
                    return "Asi - FieldWiz";
                case DataDeviceModel.TagHeuerPocketPro:
                    return "TagHeuer - PocketPro";
                case DataDeviceModel.SuntooMoveSense:
                    return "Suntoo - Movesense";                    
                default:
                    return "Unknown";
            }
        }
    }
}
