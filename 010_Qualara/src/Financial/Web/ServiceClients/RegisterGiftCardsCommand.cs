// Generated
#nullable disable

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Requests that several gift cards of one type be registered at once.
/// </summary>
public class RegisterGiftCardsCommand : ICommand
{
    public Optional<decimal> CustomAmount { get; set; }

    public required int GiftCardTypeId { get; set; }

    public Optional<int> OrganizationalUnitId { get; set; }

    /// <summary>
    /// Required together with GiftCardTypeId; the amount and unit are optional.
    /// </summary>
    public required int Quantity { get; set; }
}
