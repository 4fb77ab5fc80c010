/*
 * Setting names for product and sell-out steps. The product names come from nameof, while the
 * sell-out names are literal strings that happen to equal their constant names.
 */
#nullable enable
using System.IO.Compression;
using System.Text.Json;
using NLog;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.EBike
{
    public static class EBikeProductSettingNames
    {
        public const string CompanyCode = nameof(CompanyCode);
        public const string CustomerNumber = nameof(CustomerNumber);
        public const string ExportPath = nameof(ExportPath);
        public const string Oauth2Endpoint = nameof(Oauth2Endpoint);
        public const string ApiEndPoint = nameof(ApiEndPoint);
        public const string ApiVersion = nameof(ApiVersion);
        public const string ClientId = nameof(ClientId);
        public const string ClientSecret = nameof(ClientSecret);
        public const string ClientLanguage = nameof(ClientLanguage);
        public const string CompanyName = nameof(CompanyName);
        public const string RequestTimeoutMinutes = nameof(RequestTimeoutMinutes);
        /// <summary>
        /// The only int in these classes, holding 10, in minutes per its name. It is a value, not a
        /// setting name, even though it sits among the name strings.
        /// </summary>
        public const int DefaultRequestTimeoutMinutes = 10;
    }

    public static class EBikeSelloutSettingNames
    {
        public const string SupplierIdentifier = "SupplierIdentifier";
        /// <summary>
        /// ReRunFromDate and ReRunToDate name the two ends of one date range.
        /// </summary>
        public const string ReRunFromDate = "ReRunFromDate";
        public const string ReRunToDate = "ReRunToDate";
    }
}
