/*
 * One timestamped status text held in a card reader operation's StatusEntries list.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("CardReaderOperationStatusEntry Id={Id}")]
public class CardReaderOperationStatusEntry
{
    public DateTimeOffset CreatedAtUtc { get; set; }
    public int Id { get; set; }
    public string? Text { get; set; }
}
