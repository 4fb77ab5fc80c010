/*
 * Pairs a customer identifier with an actor and a list of financial addresses, all required and
 * fixed once initialized.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.CustomerDeliveryAddressesImportAction;

public class ExtendedCustomerDeliveryAddresses
{
    public required string CustomerIdentifier { get; init; }

    public required Actor Actor { get; init; }

    public required IReadOnlyList<ActorFinancialAddress> FinancialAddresses { get; init; }
}
