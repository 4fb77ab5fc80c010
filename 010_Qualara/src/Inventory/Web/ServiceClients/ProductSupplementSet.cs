/*
 * A named set of supplements with creation and update audit info, and the debugger shows both Id
 * and SystemName.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients;

[DebuggerDisplay("ProductSupplementSet Id={Id} SystemName={SystemName}")]
public class ProductSupplementSet
{
    public ModificationInfo CreatedInfo { get; set; }

    public string DisplayName { get; set; }

    public int Id { get; set; }

    /// <summary>
    /// Starts as an empty list, and each ProductSupplement points back to its set through
    /// SupplementSet and SupplementSetId.
    /// </summary>
    public IList<ProductSupplement> Supplements { get; set; } = new List<ProductSupplement>();

    public string SystemName { get; set; }

    public ModificationInfo UpdatedInfo { get; set; }
}
