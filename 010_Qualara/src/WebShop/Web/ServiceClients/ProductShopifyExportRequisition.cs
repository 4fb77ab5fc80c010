using System;
using System.Diagnostics;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Represents a Shopify export requisition for a product.
/// </summary>
[DebuggerDisplay("ProductShopifyExportRequisition Id={Id}")]
public class ProductShopifyExportRequisition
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
    ///     Gets and sets the unique identifier of the requisition.
    /// </summary>
    public int Id { get; set; }


    /// <summary>
    ///     Gets and sets the kind of Shopify export operation.
    /// </summary>
    public required ProductShopifyExportKind Kind { get; set; }


    /// <summary>
    ///     Gets and sets the product identifier.
    /// </summary>
    public required int ProductId { get; set; }


    /// <summary>
    ///     Gets and sets the state of the export requisition.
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
