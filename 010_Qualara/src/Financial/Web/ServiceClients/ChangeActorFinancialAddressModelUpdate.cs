/*
 * Update contract for an actor's financial address: display name, two address lines, postal code,
 * district and country. Each is an Optional string and none is required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeActorFinancialAddressModelUpdate : IModelUpdateContract<ActorFinancialAddress>
{
    public Optional<string> AddressLine1 { get; set; }
    public Optional<string> AddressLine2 { get; set; }
    public Optional<string> Country { get; set; }
    public Optional<string> DisplayName { get; set; }
    public Optional<string> PostalCode { get; set; }
    public Optional<string> PostalDistrict { get; set; }
}
