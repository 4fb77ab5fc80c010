namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>One step of a purchase invoice's approval (Documents.InvoiceApprovalAsync).</summary>
public enum InvoiceApprovalStep
{
    Request,
    Cancel,
    Approve,
    Reject
}
