/*
 * Maps the result codes of the purchase-invoice approval service calls to Danish messages for the
 * user, each wrapped in Texts.L. Success maps to null, so a null message means there is no error
 * to show. Each method is a separate switch over its own enum. Where codes in different enums
 * share a meaning, the message text is simply repeated.
 */
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public static class InvoiceApprovalResultExtensions
{
    /// <summary>
    /// Turns a request-approval result into a message. AlreadyPending, IncorrectInvoiceState,
    /// AlreadyApproved and NotAllowedToCancel appear only in this enum. Any value not listed, such
    /// as an undefined integer cast to the enum, throws through ExhaustiveMatch.Failed instead of
    /// returning null.
    /// </summary>
    public static string? Message(this PurchaseInvoiceApprovalResultCode code) => code switch
    {
        PurchaseInvoiceApprovalResultCode.Success => null,
        PurchaseInvoiceApprovalResultCode.NotEnabledBySettings => Texts.L("Godkendelse af købsfakturaer er ikke slået til i Sapera."),
        PurchaseInvoiceApprovalResultCode.IncorrectInvoiceState => Texts.L("Fakturaen kan ikke sendes til godkendelse i sin tilstand."),
        PurchaseInvoiceApprovalResultCode.AlreadyPending => Texts.L("Fakturaen afventer allerede godkendelse."),
        PurchaseInvoiceApprovalResultCode.IncorrectRequestState => Texts.L("Anmodningen er allerede besvaret eller annulleret."),
        PurchaseInvoiceApprovalResultCode.AlreadyApproved => Texts.L("Fakturaen er allerede godkendt."),
        PurchaseInvoiceApprovalResultCode.NotAllowedToCancel => Texts.L("Du må ikke annullere anmodningen."),
        _ => throw ExhaustiveMatch.Failed(code)
    };

    /// <summary>
    /// Turns an approve result into a message. SalesOrderNotExists is handled only here. Unlisted
    /// values throw, as in the other overloads.
    /// </summary>
    public static string? Message(this ApprovePurchaseInvoiceResultCode code) => code switch
    {
        ApprovePurchaseInvoiceResultCode.Success => null,
        ApprovePurchaseInvoiceResultCode.NotEnabledBySettings => Texts.L("Godkendelse af købsfakturaer er ikke slået til i Sapera."),
        ApprovePurchaseInvoiceResultCode.IncorrectRequestState => Texts.L("Anmodningen er allerede besvaret eller annulleret."),
        ApprovePurchaseInvoiceResultCode.NotApprover => Texts.L("Du er ikke godkender på fakturaen."),
        ApprovePurchaseInvoiceResultCode.SalesOrderNotExists => Texts.L("Salgsordren findes ikke."),
        _ => throw ExhaustiveMatch.Failed(code)
    };

    /// <summary>
    /// Turns a reject result into a message. It has the smallest set of codes: Success,
    /// NotEnabledBySettings, IncorrectRequestState and NotApprover.
    /// </summary>
    public static string? Message(this RejectPurchaseInvoiceApprovalResultCode code) => code switch
    {
        RejectPurchaseInvoiceApprovalResultCode.Success => null,
        RejectPurchaseInvoiceApprovalResultCode.NotEnabledBySettings => Texts.L("Godkendelse af købsfakturaer er ikke slået til i Sapera."),
        RejectPurchaseInvoiceApprovalResultCode.IncorrectRequestState => Texts.L("Anmodningen er allerede besvaret eller annulleret."),
        RejectPurchaseInvoiceApprovalResultCode.NotApprover => Texts.L("Du er ikke godkender på fakturaen."),
        _ => throw ExhaustiveMatch.Failed(code)
    };
}
