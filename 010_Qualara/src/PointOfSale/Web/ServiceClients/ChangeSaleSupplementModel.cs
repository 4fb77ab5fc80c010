/*
 * Change set for a sales supplement: a plain id and an Optional whole-number quantity.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangeSaleSupplementModel
{
    public Optional<int> Quantity { get; set; }
    public int SalesSupplementId { get; set; }
}
