using System;

namespace Qualara.Ai.Web.ServiceClients;

/// <summary>
/// Which AiBilledAmounts to load; callers combine the bits (own usage 1, total usage 2).
/// </summary>
[Flags]
public enum AiBilledAmountProperties
{
    None = 0,
    Own = 1,
    Total = 2,
}
