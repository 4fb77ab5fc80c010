/*
 * One entry recorded by a stock consumption recalculation operation. It names the affected entity
 * by type, id and identifier, and holds its result code, message, appendix numbers, organizational
 * unit and created and updated info.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("RecalculateStockConsumptionEntry Id={Id}")]
public class RecalculateStockConsumptionEntry
{
    public ModificationInfo CreatedInfo { get; set; }

    public int EntityId { get; set; }

    public string? EntityIdentifier { get; set; }

    public string EntityType { get; set; } = null!;

    public int Id { get; set; }

    public string? Message { get; set; }

    /// <summary>
    /// Operation and OperationId both refer to the owning RecalculateStockConsumptionOperation.
    /// </summary>
    public RecalculateStockConsumptionOperation Operation { get; set; } = null!;

    public int OperationId { get; set; }

    public int? OrganizationalUnitId { get; set; }

    public int? RecalculateAppendixNo { get; set; }

    public RecalculateStockConsumptionResultCode RecalculateResultCode { get; set; }

    public int SourceAppendixNo { get; set; }

    public ModificationInfo UpdatedInfo { get; set; }
}
