// Generated
#nullable disable

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Holds a caption and two flags for one loading-or-discount setting.
/// </summary>
public class PurchaseSettingLoadingOrDiscount
{
    public string Caption { get; set; }

    public bool HasVat { get; set; }

    public bool IsDiscount { get; set; }
}
