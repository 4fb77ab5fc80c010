namespace Qualara.Core.Contract.Api.System;

/// <summary>
/// One bit per service name (ServiceNames); the member names must equal those names, because
/// GetFlagForName parses them.
/// </summary>
[global::System.Flags]
public enum ServiceFlags
{
    None = 0,
    Allotment = 1 << 0,
    Gateway = 1 << 1,
    Security = 1 << 2,
    AppBuilder = 1 << 3,
    Pos = 1 << 4,
    Actors = 1 << 5,
    Inventory = 1 << 6,
    Media = 1 << 7,
    Scheduling = 1 << 8,
    Catalogs = 1 << 9,
    Financial = 1 << 10,
    Reports = 1 << 11,
    Accounting = 1 << 12,
    Communication = 1 << 13,
    Questionare = 1 << 14,
    WebShop = 1 << 15,
    SafT = 1 << 16,
    Payments = 1 << 17,
    Insights = 1 << 18,
    Dmr = 1 << 19,
    Ai = 1 << 20,
    All = (1 << 21) - 1
}

public enum PathKind
{
    Api,
    App,
    Other,
    Redirect
}
