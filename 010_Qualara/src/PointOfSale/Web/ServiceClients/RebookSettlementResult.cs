/*
 * Outcome of a rebooking: a result code and an accounting flow relation id that may be null.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

public class RebookSettlementResult
{
    public int? AccountingFlowRelationId { get; set; }

    public RebookSettlementResultCode ResultCode { get; set; }
}
