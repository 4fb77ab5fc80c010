/*
 * Collects addresses and row codes under one customer identifier; every property starts empty
 * rather than null.
 */
namespace Qualara.SyncTool.Actions.CustomerDeliveryAddressesImportAction;

public class ExternalCustomerDeliveryAddresses
{
    public string CustomerIdentifier { get; set; } = "";

    public List<DeliveryAddress> Addresses { get; set; } = [];

    public List<string?> RowCodes { get; set; } = [];
}
