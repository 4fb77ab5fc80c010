namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Represents a physical FLATPAY B80 stationary device
/// </summary>
public class FlatpayTerminal
{
    /// <summary>
    /// Terminal display name that is shown to users upon selection
    /// </summary>
    public string DisplayName { get; set; } = null!;

    /// <summary>
    /// The identifier before pairing with the station. This identifier is transferred with API and webhook callbacks
    /// in a form of XX:XX:XX:XX:XX:XX e.g. 
    /// 9<see cref="FlatpayTerminal.SerialNumber"/>6E:4X:C3:2B:80:57  - B81 terminal,
    /// 0<see cref="FlatpayTerminal.SerialNumber"/>1A:5A:3A:87:00:69  - B80 terminal
    /// All the single-character letters will become upper-case, e.g. 
    /// 7<see cref="FlatpayTerminal.SerialNumber"/>4a:4b:73:02:00:76 -> 7<see cref="FlatpayTerminal.SerialNumber"/>4A:4B:73:02:00:76
    /// </summary>
    public string SerialNumber { get; set; } = null!;
}
