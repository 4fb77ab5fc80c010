/*
 * Sorts a customer's imported delivery addresses against the ones it already has, under a limit of
 * one delivery address per customer. For drops repeats from the file and sets aside those that
 * match an existing address. It then fills the free delivery slot in file order and sends the rest
 * to financial addresses or to the not-imported list, depending on the allowed flag. Warning turns
 * the not-imported list into a message.
 */
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.CustomerDeliveryAddressesImportAction;

/// <summary>
/// Decides how an import of a customer's delivery addresses should turn out, from the imported addresses and
/// the addresses that already exist.
/// </summary>
public sealed record DeliveryAddressPlan(
    IReadOnlyList<DeliveryAddress> ToAdd,
    IReadOnlyList<DeliveryAddress> ToAddAsFinancial,
    IReadOnlyList<DeliveryAddress> AlreadyThere,
    IReadOnlyList<DeliveryAddress> NotImported,
    IReadOnlyList<Qualara.Core.Contract.Api.Addresses.Address> ExistingDeliveryAddresses
)
{
    /// <summary>
    /// Only one delivery address is kept per customer.
    /// </summary>
    public const int MaxDeliveryAddressesPerCustomer = 1;

    public static DeliveryAddressPlan For(
        IEnumerable<DeliveryAddress> fromFile,
        IEnumerable<Qualara.Core.Contract.Api.Addresses.Address> actorAddresses,
        IEnumerable<ActorFinancialAddress>? financialAddresses = null,
        bool financialAddressesAllowed = true)
    {
        var actorAddressList = actorAddresses.ToList();
        var financialAddressList = financialAddresses?.ToList() ?? [];

        var existing = actorAddressList.Where(DeliveryAddress.IsDelivery).ToList();
        var fromFileDistinct = new List<DeliveryAddress>();

        // Repeats are matched by address lines, postal code and country, ignoring code and name,
        // and the first one seen is kept.
        foreach (var address in fromFile)
        {
            if (!fromFileDistinct.Any(it => it.IsSameAs(address)))
            {
                fromFileDistinct.Add(address);
            }
        }

        // These match an existing delivery or financial address and end up in the plan as
        // AlreadyThere.
        var toAdd = fromFileDistinct
            .Where(it => existing.Any(it.IsSameAs) || financialAddressList.Any(it.IsSameAs))
            .ToList();

        var candidates = fromFileDistinct.Except(toAdd).ToList();
        // With one existing delivery address the vacancy is 0 and every candidate overflows; with
        // none, the first candidate fills the slot.
        var vacancy = Math.Max(0, MaxDeliveryAddressesPerCustomer - existing.Count);

        var toAddNow = candidates.Take(vacancy).ToList();
        var overflow = candidates.Skip(vacancy).ToList();

        // An overflow address that matches any actor address, delivery or not, also counts as
        // already there.
        toAdd.AddRange(overflow.Where(it => actorAddressList.Any(it.IsSameAs)));
        overflow = overflow.Except(toAdd).ToList();

        if (!financialAddressesAllowed)
        {
            return new DeliveryAddressPlan([.. toAddNow], [], toAdd, overflow, existing);
        }

        return new DeliveryAddressPlan([.. toAddNow], [.. overflow], toAdd, [], existing);
    }

    /// <summary>
    /// A message naming the addresses that were not imported, or null when all were.
    /// </summary>
    public string? Warning()
    {
        if (NotImported.Count == 0)
        {
            return null;
        }

        var codes = string.Join("; ", NotImported.Select(it => it.Code ?? it.ToString()));
        // In a plan built by For, ToAdd[0] exists here. NotImported is non-empty only when
        // candidates overflow, and with no existing address one candidate was taken.
        var outcome = ExistingDeliveryAddresses.Count > 0
            ? $"it already has one ({ExistingDeliveryAddresses[0].AddressLine1}, {ExistingDeliveryAddresses[0].PostalCode}), which is left as it is"
            : $"the first one ({ToAdd[0].Code ?? ToAdd[0].ToString()}) is imported";

        return $"Sapera keeps one delivery address per customer and {outcome}, and this Sapera can't take the rest as addresses for the sales order. Not imported: {codes}";
    }
}
