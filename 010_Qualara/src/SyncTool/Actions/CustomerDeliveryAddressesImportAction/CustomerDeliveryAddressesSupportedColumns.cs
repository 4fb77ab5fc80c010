/*
 * Column names for a customer delivery address import. Each value comes from nameof, so the text
 * equals the constant name.
 */
#nullable enable
using System.Text.Json;
using NLog;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Actions.CustomerDeliveryAddressesImportAction;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.CustomerDeliveryAddressesImportAction
{
    public static class CustomerDeliveryAddressesSupportedColumns
    {
        public const string CustomerIdentifier = nameof(CustomerIdentifier);
        public const string Code = nameof(Code);
        public const string Name = nameof(Name);
        /// <summary>
        /// AddressLine1 and AddressLine2 carry an unpadded digit, unlike the zero-padded Amount01
        /// style, so their text is exactly as written here.
        /// </summary>
        public const string AddressLine1 = nameof(AddressLine1);
        public const string AddressLine2 = nameof(AddressLine2);
        public const string ZipCode = nameof(ZipCode);
        public const string City = nameof(City);
        public const string Country = nameof(Country);
        public const string DeliveryAddress = nameof(DeliveryAddress);
        public const string FinancialAddresses = nameof(FinancialAddresses);
    }
}
