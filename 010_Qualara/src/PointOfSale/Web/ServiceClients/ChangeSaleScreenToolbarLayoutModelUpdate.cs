/*
 * Update for the sale screen toolbar layout, with one Optional visibility flag and no key member.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangeSaleScreenToolbarLayoutModelUpdate : IModelUpdateContract<SaleScreenToolbarLayout>
{
    public Optional<bool> IsVisible { get; set; }
}
