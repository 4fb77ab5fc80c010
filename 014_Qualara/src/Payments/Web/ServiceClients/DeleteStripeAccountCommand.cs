using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Deletes an account in Stripe, made up previously via <see cref="CreateStripeAccountCommand"/>
/// </summary>
/// <remarks>
/// Handled in <see cref="DeleteStripeAccountCommandHandler"/>
/// </remarks>
public class DeleteStripeAccountCommand : ICommand
{
    /// <summary>
    /// <see cref="StripeAccount.Id"/>
    /// </summary>
    public required int StripeAccountId { get; set; }
}
