/*
 * Stripe account record that holds creation and update audit info and a required display name.
 * DebuggerDisplay shows only its Id while debugging.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Payments.Web.ServiceClients;

[DebuggerDisplay("StripeAccount Id={" + nameof(Id) + "}")]
public class StripeAccount
{
    public ModificationInfo CreatedInfo { get; set; } = default!;

    public required string DisplayName { get; set; }

    public int Id { get; set; }

    public ModificationInfo UpdatedInfo { get; set; } = default!;
}
