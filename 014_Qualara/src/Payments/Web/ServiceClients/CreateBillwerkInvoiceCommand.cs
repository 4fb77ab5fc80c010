using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Creates an invoice for a per-session subscription in Billwerk.
/// </summary>
/// <remarks>
/// This command doesn't validate whether any input validation has passed, e.g. line amounts and order texts,
/// and any failure of the command execution can result in failed payment and data loss unless the error is handled
/// at the calling site. 
/// Use command <see cref="CreateBillwerkInvoiceCommand"/>
/// Handled in <see cref="CreateBillwerkInvoiceCommandHandler"/>.
/// </remarks>
public class CreateBillwerkInvoiceCommand : ICommand, IRequest
{
    /// <summary>
    /// Line updates that were collected during payment, with all state included, e.g. 
    /// credit applied to session invoice
    /// </summary>
    public required IList<CreateBillwerkInvoiceLineUpdate> LineCreationUpdates { get; set; }

    /// <summary>
    /// The subscription for which invoice will be created
    /// </summary>
    public required Guid SubscriptionUniqueId { get; set; }
}

/// <summary>
/// These line values are copied unchecked into BillwerkInvoiceLine. AmountInMinorUnits may be
/// negative, as for a discount. VatDecimalPercent is a fraction, e.g. 0.25 for 25% VAT.
/// </summary>
public class CreateBillwerkInvoiceLineUpdate
{
    /// <summary>
    /// A value in minor units, e.g. 1250 for 12.50.
    /// </summary>
    public int AmountInMinorUnits { get; set; }
    public string OrderText { get; set; } = null!;
    public decimal VatDecimalPercent { get; set; }
}
