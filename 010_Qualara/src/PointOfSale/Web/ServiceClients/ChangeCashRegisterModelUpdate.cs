using System.Diagnostics.CodeAnalysis;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

using JetBrains.Annotations;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Partial update of a cash register; unset Optionals leave the matching values as they are.
/// </summary>
[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
[UsedImplicitly(ImplicitUseTargetFlags.Members)]
public class ChangeCashRegisterModelUpdate : IModelUpdateContract<CashRegister>
{
    public Optional<string?> DisplayName { get; set; }
    public Optional<bool> IsSignedTransactionsSupported { get; set; }
    public Optional<string?> SettlementAccountingDraftIdentifier { get; set; }
    /// <summary>
    /// A set null detaches the signing certificate; leaving it unset keeps the current one.
    /// </summary>
    public Optional<int?> SigningCertificateId { get; set; }
}
