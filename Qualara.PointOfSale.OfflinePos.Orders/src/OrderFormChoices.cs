/*
 * Immutable records describe order form options: task types with optional states, and named
 * payment terms.
 */
using System.Collections.Generic;

namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>
/// States defaults to null when omitted.
/// </summary>
public sealed record TaskTypeChoice(int Id, string Name, IReadOnlyList<TaskStateChoice>? States = null);

public sealed record TaskStateChoice(int Id, string Name);

public sealed record OrderPaymentTerm(string? Identifier, int? Days, bool? IsRunningMonth);

public sealed record OrderPaymentTermChoice(OrderPaymentTerm Term, string Name);
