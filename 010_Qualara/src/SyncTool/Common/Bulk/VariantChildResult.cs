using System.Collections.Generic;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
/// Result for one child variant of a generated product: its id (or none),
/// an error, a closing reason and its stock layers.
/// </summary>
public sealed record VariantChildResult(int? VariantId, string Error, string Closed, IReadOnlyList<ObsolescenceLayer> Stock);
