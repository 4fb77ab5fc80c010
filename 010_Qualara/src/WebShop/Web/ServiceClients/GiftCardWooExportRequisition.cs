using System;
using System.Diagnostics;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Represents a WooCommerce export requisition for a gift card.
/// </summary>
[DebuggerDisplay("GiftCardWooExportRequisition Id={Id}")]
public class GiftCardWooExportRequisition
{
    /// <summary>
    ///     Gets and sets the date and time when the requisition was created.
    /// </summary>
    public DateTimeOffset CreatedAt { get; set; }


    /// <summary>
    ///     Gets and sets the error message if the export failed.
    /// </summary>
    public string? Error { get; set; }


    /// <summary>
    ///     Gets and sets the gift card identifier.
    /// </summary>
    public required int GiftCardId { get; set; }


    /// <summary>
    ///     Gets and sets the gift card identifier.
    /// </summary>
    public string? GiftCardIdentifier { get; set; }


    /// <summary>
    ///     Gets and sets the gift card web code.
    /// </summary>
    public string? GiftCardWebCode { get; set; }


    /// <summary>
    ///     Gets and sets the unique identifier of the requisition.
    /// </summary>
    public int Id { get; set; }


    /// <summary>
    ///     Gets and sets the state of the export requisition.
    /// </summary>
    public BackgroundWorkerRequisitionState State { get; set; }


    /// <summary>
    ///     Gets and sets the date and time when the requisition was last updated.
    /// </summary>
    public DateTimeOffset UpdatedAt { get; set; }
}
