using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>The user's choices for an interest-invoicing run, exactly what's needed to calculate and bill.</summary>
public sealed record InterestSetup
(
    InterestPeriod Period,
    int ToleranceDays,
    bool OnlyAfterReminder,
    bool AggregatePerCustomer,
    decimal? Rate = null,
    decimal? MinimumAmount = null,
    DateTimeOffset? ExcludeEarlierThan = null,
    int? DraftId = null
);

/// <summary>One choice for a dropdown: its value and the name shown.</summary>
public sealed record InterestChoice<T>
(
    T Value,
    string Name
);
