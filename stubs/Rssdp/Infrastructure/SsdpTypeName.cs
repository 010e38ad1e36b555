// Part of the Rssdp stand-in: the "urn:namespace:device|service:type:version" names that SSDP
// advertises and searches for.
namespace Rssdp.Infrastructure
{
    internal static class SsdpTypeName
    {
        public static string Format(string typeNamespace, string kind, string type, int version)
        {
            return $"urn:{typeNamespace}:{kind}:{type}:{version}";
        }

        /// <summary>
        /// Splits a full type name of the given kind; a name not of that urn form is taken whole as
        /// the type, with no namespace and version 1.
        /// </summary>
        public static void Split(string fullName, string kind, out string typeNamespace, out string type, out int version)
        {
            string[] parts = fullName?.Split(':');
            if (parts != null && parts.Length == 5 && parts[0] == "urn" && parts[2] == kind && int.TryParse(parts[4], out version))
            {
                typeNamespace = parts[1];
                type = parts[3];
                return;
            }
            typeNamespace = null;
            type = fullName;
            version = 1;
        }
    }
}
