/*
 * Update for the sale screen button layout, with one Optional flag, IsNumericKeyboardVisible, and
 * no key member.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangeSaleScreenButtonLayoutModelUpdate : IModelUpdateContract<SaleScreenButtonLayout>
{
    public Optional<bool> IsNumericKeyboardVisible { get; set; }
}
