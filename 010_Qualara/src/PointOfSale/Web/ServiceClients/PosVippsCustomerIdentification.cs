/*
 * Identifies a Vipps customer by a kind, with a phone number and a token each wrapped in Optional.
 */
using Qualara.PointOfSale.Web.ServiceClients;
using Qualara.Core.Contract.Api;
namespace Qualara.PointOfSale.Web.ServiceClients;

public class PosVippsCustomerIdentification
{
    public PosVippsCustomerIdentificationKind Kind { get; set; }

    public Optional<string> PhoneNumber { get; set; }

    public Optional<string> Token { get; set; }
}   
