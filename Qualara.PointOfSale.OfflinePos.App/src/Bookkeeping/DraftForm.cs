namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

using Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Editable fields for creating a draft; the default cell starts at the date.
/// </summary>
public sealed class DraftForm
{
    public string Name { get; set; } = "";
    public string Identifier { get; set; } = "";
    public int? NumberSeriesId { get; set; }
    public int? DraftTypeId { get; set; }
    public DefaultSelectedCellKind DefaultCell { get; set; } = DefaultSelectedCellKind.Date;
}
