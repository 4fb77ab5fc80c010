/*
 * Currency system names. Two are lower-case words, while USD uses its ISO code.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Currency system names.
    /// </summary>
    public static class CurrencySystemNames
    {
        public const string DanishKrone = "danish_krone";
        public const string Euro = "euro";
        public const string UsaDollar = "USD";
    }
}
