// Stand-in for the Qualara server (not in this repo): the digital inbox's steps on the received mails it keeps
// ("communication/incomingEmailMessage": a state, a data extraction state and the PDFs, "pdfAttachments"), with the states
// of IncomingEmailMessageState (open: Created, WaitingForApproval, NotProcessed; Completed; Rejected, Discarded):
// - splitIncomingEmailMessageByPdfAttachments: the mail keeps its first PDF and each other PDF becomes a copy of the mail
//   with that PDF alone (no PDF: NoPdfAttachments);
// - startIncomingEmailMessageDataExtraction: the mail's extraction is in progress (no PDF: NoPdfAttachment); no reader
//   runs here, so it stays so;
// - rejectIncomingEmailMessage: a mail waiting for approval is Rejected (another: NotWaitingForApproval);
// - approveIncomingEmailMessage: a mail waiting for approval (read) makes a purchase invoice of its read data and is linked
//   to it, as below (another: NotWaitingForApproval);
// - completeIncomingEmailMessage: a mail not yet completed, rejected or discarded is Completed, with the entity that it
//   names, if any, as its link ("externalEntityReference") (another: IncorrectMessageState);
// - linkIncomingEmailToPurchaseInvoice, linkIncomingEmailToAppendix: the mail is linked to the purchase invoice or
//   appendix and completed, and its PDFs become that entity's attachments (a completed mail: MailAlreadyCompleted; a
//   rejected, discarded or unknown one: MailNotLinkable).
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class Inbox
{
    private const string Mails = "communication/incomingEmailMessage", Link = "linkIncomingEmailTo";
    private const int Success = 1, NoPdf = 2, Missing = 5; // the result codes' Success and NoPdf…; ErrorCode NotExists
    private const int WaitingForApproval = 4, Completed = 8, Rejected = 9, Discarded = 10, InProgress = 2; // IncomingEmailMessage(DataExtraction)State

    public static bool Answers(string service, string operation) =>
        (service, operation) is ("incomingEmailMessage", "splitIncomingEmailMessageByPdfAttachments" or "startIncomingEmailMessageDataExtraction"
            or "rejectIncomingEmailMessage" or "approveIncomingEmailMessage" or "completeIncomingEmailMessage") || service is "purchaseInvoice" or "appendix" && operation.StartsWith(Link);

    public static JsonNode? Answer(Store store, Shapes shapes, string service, string operation, JsonObject sent)
    {
        var type = shapes.Of(service, operation);
        var mail = store.Find(Mails, Shapes.Number(Shapes.Get(sent, "sourceMessageId") ?? Shapes.Get(sent, "incomingEmailMessageId") ?? Shapes.Get(sent, "messageId")) ?? 0);
        var state = Shapes.Number(mail?["state"]);
        var pdfs = mail?["pdfAttachments"] as JsonArray ?? [];
        if (mail is null && !operation.StartsWith(Link)) throw new RefusedException(Missing, $"{Mails} keeps no such mail");
        JsonObject result;
        switch (operation)
        {
            case "splitIncomingEmailMessageByPdfAttachments":
                var copies = new JsonArray();
                foreach (var pdf in pdfs.Skip(1).OfType<JsonObject>().ToList())
                {
                    var copy = store.Keep(Mails, GatewayApp.Without(mail!, "id", "identifier", "createdInfo", "createdAt", "updatedInfo", "pdfAttachments"));
                    pdfs.Remove(pdf);
                    pdf["incomingEmailMessageId"] = Store.IdOf(copy);
                    copy["pdfAttachments"] = new JsonArray(pdf);
                    Store.Stamp(copy, true, store.SignedIn);
                    copies.Add(new JsonObject { ["copyMessageId"] = Store.IdOf(copy), ["copySubject"] = copy["subject"]?.DeepClone() });
                }
                result = new JsonObject { ["resultCode"] = pdfs.Count == 0 ? NoPdf : Success, ["copyMessageResults"] = copies };
                break;
            case "startIncomingEmailMessageDataExtraction":
                if (pdfs.Count > 0) mail!["dataExtractionState"] = InProgress;
                result = new JsonObject { ["resultCode"] = pdfs.Count == 0 ? 3 : Success }; // NoPdfAttachment
                break;
            case "rejectIncomingEmailMessage":
                if (state == WaitingForApproval) mail!["state"] = Rejected;
                result = new JsonObject { ["resultCode"] = state == WaitingForApproval ? Success : 2 }; // NotWaitingForApproval
                break;
            // A read mail approved is a purchase invoice of its read data, which it is linked to (as a link does: completed).
            case "approveIncomingEmailMessage":
                if (state == WaitingForApproval)
                    Answer(store, shapes, "purchaseInvoice", Link + "PurchaseInvoice", new JsonObject { ["purchaseInvoiceId"] = Store.IdOf(Invoice(store, shapes, mail!)), ["incomingEmailMessageId"] = Store.IdOf(mail!) });
                result = new JsonObject { ["resultCode"] = state == WaitingForApproval ? Success : 2 }; // NotWaitingForApproval
                break;
            case "completeIncomingEmailMessage":
                var open = state is not (Completed or Rejected or Discarded);
                if (open) Complete(mail!, Shapes.Unwrap(Shapes.Get(sent, "externalEntityReference")) as JsonObject);
                result = new JsonObject { ["resultCode"] = open ? Success : 2 }; // IncorrectMessageState
                break;
            default:
                var (owner, attachments, kind) = service == "purchaseInvoice" ? ("purchaseInvoice", "financial/purchaseInvoiceAttachment", 1) : ("appendix", "accounting/accountingAppendixAttachment", 2);
                var ownerId = Shapes.Number(Shapes.Get(sent, owner + "Id"));
                var code = mail is null || state is Rejected or Discarded ? 2 : state == Completed ? 3 : Success; // MailNotLinkable, MailAlreadyCompleted
                if (code == Success)
                {
                    Complete(mail!, new JsonObject { ["entityId"] = ownerId, ["entityKind"] = kind });
                    foreach (var pdf in pdfs.OfType<JsonObject>())
                        Store.Stamp(store.Keep(attachments, new JsonObject { [owner + "Id"] = ownerId, ["ownerId"] = ownerId, ["mediaItemId"] = pdf["mediaItemId"]?.DeepClone(),
                            ["fileName"] = pdf["fileName"]?.DeepClone(), ["title"] = pdf["fileName"]?.DeepClone(), ["mimeType"] = pdf["mimeType"]?.DeepClone() }), true, store.SignedIn);
                }
                result = new JsonObject { ["resultCode"] = code, ["notCopiedAttachmentFileNames"] = new JsonArray() };
                break;
        }
        if (mail is not null) Store.Stamp(mail, false, store.SignedIn);
        return shapes.Answer(type, result, null);
    }

    /// <summary>A new purchase invoice (its first state, Draft) of the mail's read data ("extractedData") at its unit: the kept actor of the supplier's
    /// name, the supplier's reference, the dates and the total expected.</summary>
    private static JsonObject Invoice(Store store, Shapes shapes, JsonObject mail)
    {
        var read = mail["extractedData"] as JsonObject ?? [];
        var supplier = store.All("actors/actor").FirstOrDefault(a => (string?)a["actorText"] == (string?)read["supplierName"]);
        var invoice = store.Keep("financial/purchaseInvoice", new JsonObject { ["organizationalUnitId"] = mail["organizationalUnitId"]?.DeepClone(), ["state"] = shapes.StateOf("purchaseInvoice", "")?.Value, ["subject"] = mail["subject"]?.DeepClone(),
            ["supplier"] = supplier is null ? null : new JsonObject { ["actorId"] = Store.IdOf(supplier), ["fullName"] = supplier["actorText"]?.DeepClone() },
            ["supplierReference"] = read["supplierReference"]?.DeepClone(), ["invoiceDate"] = read["invoiceDate"]?.DeepClone(), ["paymentDate"] = read["dueDate"]?.DeepClone(),
            ["expectedTotal"] = read["totalAmount"]?.DeepClone() });
        Store.Stamp(invoice, true, store.SignedIn);
        return invoice;
    }

    /// <summary>Completes the mail, linked to the entity that <paramref name="reference"/> names (its id and kind), if any.</summary>
    private static void Complete(JsonObject mail, JsonObject? reference)
    {
        mail["state"] = Completed;
        if (reference is not null)
            mail["externalEntityReference"] = new JsonObject { ["isEmpty"] = false, ["entityId"] = Shapes.Unwrap(reference["entityId"])?.DeepClone(),
                ["entityIdentifier"] = Shapes.Unwrap(reference["entityIdentifier"])?.DeepClone(), ["entityKind"] = Shapes.Unwrap(reference["entityKind"])?.DeepClone() };
    }
}
