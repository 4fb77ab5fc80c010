namespace Qualara.PointOfSale.OfflinePos.App.Tasks;

using System.Collections.Generic;

/// <summary>What the quick entry understood from one line of speech, with the tokens the line was split into.</summary>
public sealed record QuickTask(string? Title, DateOnly? Date, TimeOnly? Time, int? Priority,
	QuickPerson? Person, QuickType? Type, IReadOnlyList<QuickToken> Tokens);
