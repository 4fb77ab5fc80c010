using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Creates customer data in Billwerk integration service. The customer is registered on QUALARA and then
/// subscriptions are created per each website / host name that the customer uses.
/// </summary>
/// <remarks>
/// Handled with <see cref="CreateBillwerkCustomerCommandHandler"/>
/// </remarks>
public class CreateBillwerkCustomerCommand : ICommand
{
    /// <summary>
    /// All four members are required, so a command cannot be built without them; empty strings
    /// still pass that check.
    /// </summary>
    public required string Email { get; set; }
    public required string FirstName { get; set; }
    public required string Identifier { get; set; }
    public required string LastName { get; set; }
}
