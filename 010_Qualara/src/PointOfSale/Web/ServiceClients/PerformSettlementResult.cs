/*
 * Reports the outcome of a settlement attempt as a result code with an error message that may be
 * null.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

public class PerformSettlementResult
{
    public string? ErrorMessage { get; set; }

    public PerformSettlementResultCode ResultCode { get; set; }
}
