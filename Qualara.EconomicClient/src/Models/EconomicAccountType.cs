using System.Runtime.Serialization;

namespace Qualara.EconomicClient.Models;

/// <summary>
/// Account type as e-conomic sends it ("profitAndLoss", "status", "heading", …); the names are
/// also written to the export files, where Result stands in for headings.
/// </summary>
public enum EconomicAccountType
{
    ProfitAndLoss,
    Status,
    TotalFrom,
    [EnumMember(Value = "heading")]
    HeadingAcc,
    HeadingStart,
    SumInterval,
    SumAlpha,
    Result
}
