/*
 * Partial update of a Billwerk customer picked by its required Identifier. Email, FirstName and
 * LastName are Optional wrappers around nullable strings.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

public class UpdateBillwerkCustomerCommand : ICommand
{
    public Optional<string?> Email { get; set; }

    public Optional<string?> FirstName { get; set; }

    public required string Identifier { get; set; }

    public Optional<string?> LastName { get; set; }
}
