using System;
using System.Diagnostics;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Represents a Shopify synchronization requisition for a gift card.
/// </summary>
[DebuggerDisplay("GiftCardShopifySyncRequisition Id={Id}")]
public class GiftCardShopifySyncRequisition
{
    /// <summary>
    ///     Gets and sets the date and time when the requisition was created.
    /// </summary>
    public DateTimeOffset CreatedAt { get; set; }


    /// <summary>
    ///     Gets and sets the error message if the synchronization failed.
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
    ///     Gets and sets the unique identifier of the requisition.
    /// </summary>
    public int Id { get; set; }


    /// <summary>
    ///     Gets and sets the state of the synchronization requisition.
    /// </summary>
    public BackgroundWorkerRequisitionState State { get; set; }


    /// <summary>
    ///     Gets and sets the date and time when the requisition was last updated.
    /// </summary>
    public DateTimeOffset UpdatedAt { get; set; }


    /// <summary>
    ///     Gets and sets the webshop identifier.
    /// </summary>
    public required int WebshopId { get; set; }
}
