/*
 * Holds the fixed strings the client sends: a JSON media type, header and form field names, query
 * parameter names and API method names. In the token request, the Headers names grant_type,
 * client_id, client_secret and refresh_token are used as names of form fields in the body.
 */
using Qualara.Core.Contract.Extensions.Polyfills;

namespace Qualara.EBikeConnectClient.Http;

public static class EBikeConnectHttpConstants
{
    public static readonly string ApplicationJson = "application/json";

    public static class Headers
    {
        public static readonly string GrantType = "grant_type";
        public static readonly string ClientId = "client_id";
        public static readonly string ClientSecret = "client_secret";
        /// <summary>
        /// Used twice in the token request: as the value of grant_type, and as the name of the
        /// field that carries the refresh token.
        /// </summary>
        public static readonly string RefreshToken = "refresh_token";
        public static readonly string ContentType = "Content-Type";
        public static readonly string Accept = "Accept";
        public static readonly string Authorization = "Authorization";
    }

    public static class QueryParams
    {
        public static readonly string Limit = "limit";
        public static readonly string Offset = "offset";
        public static readonly string Verbose = "verbose";
        public static readonly string Language = "language";
        public static readonly string Vendor = "vendor";
    }

    public static class Methods
    {
        public static readonly string ProductOverview = "ZAPI_PRODUCT_OVERVIEW";
        public static readonly string ProductAvailability = "ZAPI_PRODUCT_AVAILABILITY";
        public static readonly string SellOut = "ZAPI_SELL_OUT";
        public static readonly string PartnerStock = "ZAPI_PARTNER_STOCK";
    }
}
