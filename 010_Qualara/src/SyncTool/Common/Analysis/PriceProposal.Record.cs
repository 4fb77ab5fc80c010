using System.Collections.Generic;

namespace Qualara.SyncTool.Common.Analysis;

/// <summary>
/// A proposed price for one item together with the reasons behind the move.
/// </summary>
public sealed record PriceProposal(
    PriceItem Item,
    decimal ProposedPrice,
    decimal ChangePercent,
    decimal DgNow,
    decimal DgAfter,
    IReadOnlyList<PriceReason> Reasons);
