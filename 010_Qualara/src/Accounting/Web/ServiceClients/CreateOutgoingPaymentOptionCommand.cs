/*
 * Command with an int result that carries the fields for creating an outgoing payment option;
 * every member except ForeignCurrencyId and ModelUpdates is required and must be set in the object
 * initializer.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class CreateOutgoingPaymentOptionCommand : ICommandWithResult<int>
{
    public CreateOutgoingPaymentOptionCommand()
    {
        ModelUpdates = new List<IModelUpdateContract<OutgoingPaymentOption>>();
    }

    public required int ContraFinancialAccountId { get; set; }

    public required string DisplayName { get; set; }

    public required int FinancialAccountId { get; set; }

    /// <summary>
    /// Wrapped in Optional, so the foreign currency may be left unset instead of being forced.
    /// </summary>
    public Optional<int> ForeignCurrencyId { get; set; }

    public List<IModelUpdateContract<OutgoingPaymentOption>> ModelUpdates { get; set; }

    public required int OrganizationalUnitId { get; set; }

    public required bool ShouldBeCountedAtSettlement { get; set; }

    public required string SystemName { get; set; }

    public required PaymentOptionType Type { get; set; }
}
