namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Per-product answer saying whether the limit is exceeded.
/// </summary>
public class LimitLineResult
{
    public bool IsLimitExceeded { get; set; }
    public int ProductId { get; set; }
}
