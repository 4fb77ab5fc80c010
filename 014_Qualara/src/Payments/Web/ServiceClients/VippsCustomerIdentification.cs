/*
 * Vipps customer identification. A Kind comes with an Optional phone number and an Optional token.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Payments.Web.ServiceClients;

public class VippsCustomerIdentification
{
    public VippsCustomerIdentificationKind Kind { get; set; } = default!;

    public Optional<string> PhoneNumber { get; set; }

    public Optional<string> Token { get; set; }
}
