/*
 * Update contract for a cash register certificate with a single Optional field. Its inner string?
 * means a supplied display name may be null.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangeCashRegisterCertificateModelUpdate : IModelUpdateContract<CashRegisterCertificate>
{
    public Optional<string?> DisplayName { get; set; }
}
