// Stand-in for the licence server that the product's registration is checked with. The server is
// not here; this stand-in refuses every product, name and key.
namespace fenroVan
{
    public static class LicenceServer
    {
        /// <summary>
        /// Whether the server knows the registration: never.
        /// </summary>
        public static bool IsRegistered(string pProductID, string pName, string pKey)
        {
            return false;
        }
    }
}
