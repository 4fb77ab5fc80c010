/*
 * Claim data for a return item. ReasonText holds a nullable string, so a supplied reason may be
 * null.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangeSaleReturnItemClaimDataModel
{
    public Optional<bool> IsClaim { get; set; }
    public Optional<string?> ReasonText { get; set; }
}
