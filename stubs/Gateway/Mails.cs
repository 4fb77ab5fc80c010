// Stand-in for the Qualara server's mails and SMS (not in this repo). The send operations that the app calls (a sale's
// receipt, the report of an invoice, a sales order, a quote or a settlement, a mail with report attachments) are sent by
// SMTP to the host and port of the settings (SmtpHost, SmtpPort: the README's aiosmtpd), from the store's address (the
// data file's ReportsCategory setting GeneralSenderEmail; a settlement's the Settlement settings') to the addresses sent,
// else the customer's own e-mail: a receipt its lines and total as its text, a report a PDF of the entity's lines and
// total (Pdf.Page; a report attachment of one entity, as a purchase order's, too); a report's mail form holds the customer's own e-mail and the report's name. An unknown entity or
// no address found answers the result code the clients handle. Each mail is kept (communication/email, with its
// source: "Sale", "Invoice", "SalesOrder", …) as getEmailsPage lists it by source or recipient, and each SMS
// (sendSmsInAccounting) only kept (communication/sms, with the actor whose phone it is), as getSmsLogPage lists it. A message to actors
// (sendMessageToActors), or to the owners of serial-numbered items (sendProductInstancesMessage), is a mail to each one's
// e-mail, or an SMS kept for each one's phone (with the actor, at the signed-in user's unit).
using System.Globalization;
using System.Net.Mail;
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public sealed class Mails(string? host, int port, Shapes shapes)
{
    private const string Kept = "communication/email";
    private const int Sent = 1, Failed = 2; // SendEmailKind
    private const int ReceiptSent = 1, SenderEmailNotDefined = 2, RecipientEmailNotDefined = 3, ReceiptNotFound = 4; // SendSaleReceiptEmailResultCode
    private const int SettingError = 1, EmailSendError = 3, ReportNotFound = 4, SettlementSent = 5; // SendSettlementReportEmailResultCode
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    /// <summary>The report mails: the entity's key, its mail source and its name.</summary>
    private static readonly Dictionary<string, (string Key, string Source, string Title)> Reports = new()
    {
        ["sendInvoiceReportByEmail"] = ("financial/invoice", "Invoice", "Faktura"),
        ["sendSalesOrderReportByEmail"] = ("financial/salesOrder", "SalesOrder", "Salgsordre"),
        ["sendSalesOrderQuoteReportByEmail"] = ("financial/salesOrderQuote", "SalesOrderQuote", "Tilbud"),
    };

    public static bool Answers(string operation, JsonObject sent) => Reports.ContainsKey(operation) || Reports.ContainsKey(FormOf(operation))
        || operation is "sendSaleReceiptEmail" or "sendSettlementReportEmail" or "sendEmailWithAttachments" or "sendSmsInAccounting" or "sendMessageToActors" or "sendProductInstancesMessage"
        || operation == "getEmailsPage" && (Shapes.Unwrap(sent["externalEmailSource"]) is JsonObject || Shapes.Number(sent["recipientActorId"]) is not null)
        || operation == "getSmsLogPage" && Shapes.Unwrap(sent["entityRelation"]) is JsonObject;

    public JsonNode? Answer(Store store, string operation, JsonObject sent)
    {
        try { return Mail(store, operation, sent); }
        catch (FormatException e) { throw new RefusedException(1, $"Ugyldig mailadresse: {e.Message}"); } // ErrorCode.Validation
    }

    private JsonNode? Mail(Store store, string operation, JsonObject sent)
    {
        var from = Setting(store, "GeneralSenderEmail") is { } address ? new MailAddress(address, Setting(store, "GeneralSenderDisplayName") ?? address) : null;
        switch (operation)
        {
            case "sendSaleReceiptEmail":
                var saleId = Shapes.Number(sent["saleId"]) ?? 0;
                if (store.Find("pos/sale", saleId) is not { } sale) return new JsonObject { ["resultCode"] = ReceiptNotFound };
                var customer = Shapes.Number(sale["customer"]?["customerId"]);
                var to = To(store, Shapes.Unwrap(sent["recipientEmail"]) is JsonValue typed ? [new MailAddress((string)typed!)] : [], customer);
                if (to.Count == 0 || from is null) return new JsonObject { ["resultCode"] = from is null ? SenderEmailNotDefined : RecipientEmailNotDefined };
                var receipt = Send(store, from, to, $"Kvittering for salg {sale["identifier"]}", string.Join("\r\n", ReceiptLines(sale)), false, [], ("Sale", saleId), customer);
                return receipt["errorMessage"] is { } failed ? throw new RefusedException(0, (string)failed!) : new JsonObject { ["resultCode"] = ReceiptSent };
            case "sendSettlementReportEmail":
                if (store.Find("pos/settlement", Shapes.Number(sent["settlementId"]) ?? 0) is not { } settlement) return new JsonObject { ["code"] = ReportNotFound };
                var sender = Setting(store, "SettlementReportEmailSender") is { } own ? new MailAddress(own) : from;
                var recipients = (Setting(store, "SettlementReportEmail") ?? "").Split([',', ';'], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(it => new MailAddress(it)).ToList();
                if (sender is null || recipients.Count == 0) return new JsonObject { ["code"] = SettingError };
                var title = $"Kasseopgørelse {settlement["identifier"]}";
                var report = Pdf.Page([title, "", $"Dato: {Shapes.Time(settlement["settlementDate"]):dd-MM-yyyy HH:mm}", $"Forventet kontant: {Amount(settlement["expectedCashAmount"])}",
                    $"Optalt kontant: {Amount(settlement["totalCashAmount"])}", $"Difference: {Amount(settlement["differenceCashAmount"])}", $"Til bank: {Amount(settlement["transferToBankCashAmount"])}"]);
                var mail = Send(store, sender, recipients, Setting(store, "SettlementReportEmailSubject") ?? title, Setting(store, "SettlementReportEmailBody") ?? "", false,
                    [(report, title + ".pdf")], ("Settlement", Store.IdOf(settlement)!.Value), null);
                return mail["errorMessage"] is { } error ? new JsonObject { ["code"] = EmailSendError, ["errorMessage"] = error.DeepClone() } : new JsonObject { ["code"] = SettlementSent };
            case "sendEmailWithAttachments":
                var message = Shapes.Unwrap(sent["message"]) as JsonObject ?? [];
                var attachments = new List<(byte[], string)>();
                foreach (var source in (Shapes.Unwrap(sent["reportAttachments"]) as JsonArray ?? []).OfType<JsonObject>())
                {
                    if (store.Find("reports/report", Shapes.Number(source["reportId"]) ?? 0) is not { } kept) return Result(null, $"Sapera har ingen rapport {source["reportId"]}.");
                    var parameters = (source["parameters"] as JsonArray ?? []).OfType<JsonObject>().Select(it => $"{it["name"]}: {Shapes.Unwrap(it["value"]?["intValue"]) ?? Shapes.Unwrap(it["value"]?["stringValue"])}");
                    // A report of one entity (its context tag "Module.Entity" and "selectedEntityId": a purchase order's) holds its lines and total.
                    var selected = (source["parameters"] as JsonArray ?? []).OfType<JsonObject>().FirstOrDefault(it => (string?)it["name"] == "selectedEntityId") is { } parameter
                        && ((string?)Shapes.Unwrap(source["contextTagSystemName"]))?.Split('.') is [var module, var entityName]
                        ? store.Find($"{module.ToLowerInvariant()}/{Shapes.Camel(entityName)}", Shapes.Number(parameter["value"]?["intValue"]) ?? 0) : null;
                    attachments.Add((selected is not null ? EntityPdf(selected, $"{kept["displayName"]} {selected["identifier"]}") : Pdf.Page([(string?)kept["displayName"] ?? "", "", .. parameters]),
                        (string?)Shapes.Unwrap(source["fileName"]) ?? "Rapport.pdf"));
                }
                var origin = Shapes.Unwrap(message["externalEmailSource"]) as JsonObject;
                return Result(Send(store, Address(message["from"]) ?? from, To(store, Addresses(message["to"]), null), (string?)message["subject"] ?? "", (string?)message["htmlBody"] ?? "", true,
                    attachments, origin is null ? null : ((string)origin["sourceType"]!, Shapes.Number(origin["sourceId"]) ?? 0), null), null);
            // A message to actors goes to each kept actor its filter finds: by e-mail (as HTML) to the actor's own address,
            // kept as the actor's sent mail, or as an SMS kept for the actor's phone; one without either fails. It is kept
            // with a session of its own, which checkSendMessageToActorRequisitions reads back (sent, failed, total).
            case "sendMessageToActors":
                var actors = store.Filter("actors/actor", Shapes.Unwrap(sent["actorsFilter"]) as JsonObject ?? []);
                var sentCount = Message(store, from, sent, actors);
                var session = store.Keep("communication/actorCommunication", new JsonObject { ["message"] = GatewayApp.Without(sent, "modelType"), ["sessionId"] = Guid.NewGuid().ToString(),
                    ["actorsCount"] = actors.Count, ["sentCount"] = sentCount, ["failedCount"] = actors.Count - sentCount, ["totalCount"] = actors.Count });
                return shapes.Answer(shapes.Of("actorCommunication", operation), session, null);
            // A message to serial-numbered items goes so to the owner of each item it names (its "currentOwner"; a unit is no
            // actor: failed), kept as a batch that checkSendProductInstanceMessageRequisitions (Instances) reads back.
            case "sendProductInstancesMessage":
                var items = (Shapes.Unwrap((Shapes.Unwrap(sent["filter"]) as JsonObject)?["productInstanceIds"]) as JsonArray ?? []).Select(Shapes.Number).ToHashSet();
                var owners = store.All("inventory/productInstance").Where(i => items.Contains(Store.IdOf(i))).Select(i => store.Find("actors/actor", Shapes.Number(i["currentOwner"]?["ownerActorId"]) ?? 0)).ToList();
                var reached = Message(store, from, sent, owners);
                var batch = store.Keep("inventory/productInstanceMessage", new JsonObject { ["message"] = GatewayApp.Without(sent, "modelType"), ["batchId"] = Guid.NewGuid().ToString(),
                    ["processedCount"] = reached, ["failedCount"] = owners.Count - reached, ["pendingCount"] = 0 });
                return new JsonObject { ["kind"] = 1, ["batchId"] = batch["batchId"]?.DeepClone() }; // SendProductInstancesMessageResultKind.Enqueued
            case "sendSmsInAccounting":
                // The SMS keeps the actor sent, else the kept actor whose phone it is (its last eight digits), so the customer's card lists it.
                var number = Digits(Shapes.Unwrap(sent["phoneNumber"]));
                var smsActor = Shapes.Number(sent["actorId"]) ?? store.All("actors/actor").Where(it => number.Length >= 8 && (Actors.Read(it)["phones"] as JsonArray ?? [])
                    .Any(phone => Digits(phone?["phone"]?["number"]).EndsWith(number[^8..]))).Select(Store.IdOf).FirstOrDefault();
                var sms = store.Keep("communication/sms", new JsonObject { ["actorId"] = smsActor, ["fullPhoneNumber"] = Shapes.Unwrap(sent["phoneNumber"])?.DeepClone(), ["text"] = Shapes.Unwrap(sent["message"])?.DeepClone(),
                    ["organizationalUnitId"] = Shapes.Unwrap(sent["organizationalUnitId"])?.DeepClone(), ["smsStatus"] = 1 }); // SmsStatusKind.Sent
                sms["externalId"] = Store.IdOf(sms); // its provider id: the stand-in's own
                Store.Stamp(sms, true, store.SignedIn);
                return new JsonObject { ["resultKind"] = 1, ["smsSendingOperationId"] = Store.IdOf(sms) }; // SendSmsInAccountingResultKind.Success
            case "getEmailsPage":
                var wanted = Shapes.Unwrap(sent["externalEmailSource"]) as JsonObject;
                var actor = Shapes.Number(sent["recipientActorId"]);
                var found = store.All(Kept).Where(it => (wanted is null || (string?)it["externalSource"]?["sourceType"] == (string?)wanted["sourceType"] && Shapes.Number(it["externalSource"]?["sourceId"]) == Shapes.Number(wanted["sourceId"]))
                    && (actor is null || (it["recipients"] as JsonArray ?? []).Any(r => Shapes.Number(r?["emailAndName"]?["actorId"]) == actor))).ToList();
                return Page("email", operation, found, sent);
            // A report's mail form: to the customer's own e-mail, its subject the report's name.
            case var form when Reports.TryGetValue(FormOf(form), out var named):
                if (store.Find(named.Key, Shapes.Number(sent["sourceEntityId"]) ?? 0) is not { } reported) throw new RefusedException(5, $"Sapera har ingen {named.Title.ToLowerInvariant()} {sent["sourceEntityId"]}."); // ErrorCode.NotExists
                var owner = CustomerOf(reported);
                return new JsonObject { ["to"] = new JsonArray(To(store, [], owner).Select(it => (JsonNode)new JsonObject { ["email"] = it.Address, ["name"] = it.DisplayName }).ToArray()),
                    ["subject"] = $"{Title(reported, named.Title)} {reported["identifier"]}", ["body"] = "" };
            case "getSmsLogPage":
                var relation = (JsonObject)Shapes.Unwrap(sent["entityRelation"])!;
                return Page("sms", operation, store.All("communication/sms").Where(it => Shapes.Number(it["entityRelation"]?["kind"]) == Shapes.Number(relation["kind"])
                    && Shapes.Number(it["entityRelation"]?["entityId"]) == Shapes.Number(relation["entityId"])).ToList(), sent);
        }
        // A report of an invoice, a sales order or a quote, as a PDF of its lines and total.
        var (key, kind, name) = Reports[operation];
        var entityId = Shapes.Number(sent["entityId"]) ?? 0;
        if (store.Find(key, entityId) is not { } entity) return Result(null, $"Sapera har ingen {name.ToLowerInvariant()} {entityId}.");
        var heading = $"{Title(entity, name)} {entity["identifier"]}";
        var pdf = EntityPdf(entity, heading);
        var customerId = CustomerOf(entity);
        return Result(Send(store, Address(Shapes.Unwrap(sent["from"])) ?? from, To(store, Addresses(sent["to"]), customerId), (string?)sent["subject"] ?? heading, (string?)sent["body"] ?? "", false,
            [(pdf, heading + ".pdf")], (kind, entityId), customerId), null);
    }

    /// <summary>A report of an invoice, order, quote or purchase order: a PDF of its heading, customer (or supplier), lines and total.</summary>
    private static byte[] EntityPdf(JsonObject entity, string heading)
    {
        var items = entity.Where(p => p.Key.EndsWith("Items") && p.Value is JsonArray).Select(p => (JsonArray)p.Value!).FirstOrDefault() ?? [];
        // A line's amount is its price × quantity where it keeps none (an invoice's: Amounts prices no invoice), and so the total the lines' sum.
        var priced = items.OfType<JsonObject>().Select(it => (Line: it, Amount: it["amount"] is { } amount ? Amounts.Number(amount) : Amounts.Number(it["price"]) * Amounts.Number(it["quantity"]))).ToList();
        var party = entity["customer"] ?? entity["supplier"];
        return Pdf.Page([heading, (string?)party?["fullName"] ?? (string?)party?["displayName"] ?? "", "",
            .. priced.Select(it => $"{Amounts.Number(it.Line["quantity"]):0.##} x {it.Line["inventoryItemData"]?["displayName"] ?? it.Line["text"]}  {Amount(it.Amount)}"),
            "", $"Total  {Amount(entity["totalAmount"] ?? priced.Sum(it => it.Amount))}"]);
    }

    /// <summary>Sends a message (its kind, subject and text) to each actor: by e-mail (as HTML) to the actor's own address, kept as
    /// its sent mail, or as an SMS kept for its phone (at the signed-in user's unit); answers how many it reached (none without either).</summary>
    private int Message(Store store, MailAddress? from, JsonObject sent, IEnumerable<JsonObject?> actors)
    {
        var sentCount = 0;
        foreach (var recipient in actors.OfType<JsonObject>())
            if (Shapes.Number(sent["messageKind"]) == 1) // SendMessageToActorsKind.Email, SendProductInstanceMessageKind.Email
                sentCount += Send(store, from, To(store, [], Store.IdOf(recipient)), (string?)Shapes.Unwrap(sent["emailSubject"]) ?? "", (string?)sent["message"] ?? "", true, [], null,
                    Store.IdOf(recipient)) is { } mailed && mailed["errorMessage"] is null ? 1 : 0;
            else if ((Actors.Read(recipient)["phones"] as JsonArray)?.FirstOrDefault()?["phone"]?["number"] is JsonValue phone)
            {
                Store.Stamp(store.Keep("communication/sms", new JsonObject { ["actorId"] = Store.IdOf(recipient), ["fullPhoneNumber"] = phone.DeepClone(),
                    ["text"] = sent["message"]?.DeepClone(), ["smsStatus"] = 1, // SmsStatusKind.Sent
                    ["organizationalUnitId"] = store.Find("security/user", store.SignedIn ?? 0)?["organizationalUnitId"]?.DeepClone() }), true, store.SignedIn);
                sentCount++;
            }
        return sentCount;
    }

    /// <summary>A kept sale's receipt: its number, lines (returned ones too) and total.</summary>
    public static string[] ReceiptLines(JsonObject sale) =>
    [
        $"Salg {sale["identifier"]}", "",
        .. (sale["items"] as JsonArray ?? []).OfType<JsonObject>().Select(it => $"{Amounts.Number(it["quantity"]):0.##} x {it["inventoryData"]?["displayName"]}  {Amount(it["amount"])}"),
        .. (sale["returnItems"] as JsonArray ?? []).OfType<JsonObject>().Select(it => $"Retur {Amounts.Number(it["quantity"]):0.##} x {it["inventoryData"]?["displayName"]}  {Amount(it["amount"])}"),
        "", $"Total  {Amount(sale["totalWithReferencedCharges"])}",
    ];

    /// <summary>The customer (actor id) of an invoice, a sales order or a quote.</summary>
    private static int? CustomerOf(JsonObject entity) => Shapes.Number(entity["customer"]?["actorId"]) ?? Shapes.Number(entity["customerActorId"]);

    /// <summary>The report's name: a credit note's, where the invoice is one.</summary>
    private static string Title(JsonObject entity, string name) => (bool?)entity["isCreditNote"] == true ? "Kreditnota" : name;

    /// <summary>The send operation of a report's mail form ("getInvoiceReportEmailForm": "sendInvoiceReportByEmail").</summary>
    private static string FormOf(string operation) => operation.StartsWith("get") && operation.EndsWith("ReportEmailForm") ? $"send{operation[3..^"EmailForm".Length]}ByEmail" : "";

    /// <summary>Sends the mail by SMTP and keeps it, sent or failed (its error); null without a sender or a recipient.</summary>
    private JsonObject? Send(Store store, MailAddress? from, List<MailAddress> to, string subject, string body, bool html, List<(byte[] Content, string Name)> attachments,
        (string Type, int Id)? source, int? actorId)
    {
        if (from is null || to.Count == 0) return null;
        string? error = null;
        try
        {
            using var mail = new MailMessage { From = from, Subject = subject, Body = body, IsBodyHtml = html };
            foreach (var address in to) mail.To.Add(address);
            foreach (var (content, name) in attachments) mail.Attachments.Add(new Attachment(new MemoryStream(content), name, "application/pdf"));
            using var smtp = new SmtpClient(host ?? "127.0.0.1", port) { Timeout = 10000 };
            smtp.Send(mail);
        }
        catch (SmtpException e)
        {
            error = $"Mailen kunne ikke sendes: {e.InnerException?.Message ?? e.Message}";
        }
        var kept = store.Keep(Kept, new JsonObject
        {
            ["subject"] = subject, ["body"] = body, ["sender"] = new JsonObject { ["email"] = from.Address, ["name"] = from.DisplayName },
            ["recipients"] = new JsonArray(to.Select(it => (JsonNode)new JsonObject { ["emailAndName"] = new JsonObject { ["email"] = it.Address, ["name"] = it.DisplayName, ["actorId"] = actorId } }).ToArray()),
            ["status"] = error is null ? 2 : 3, ["errorMessage"] = error, // EmailEntityStatus Sent, Failed
            ["externalSource"] = source is { } named ? new JsonObject { ["sourceType"] = named.Type, ["sourceId"] = named.Id } : null,
        });
        Store.Stamp(kept, true, store.SignedIn);
        return kept;
    }

    /// <summary>A SendEmailResult: sent, or failed with the kept mail's error or <paramref name="refusal"/> (no sender or recipient).</summary>
    private static JsonObject Result(JsonObject? mail, string? refusal) => mail is null || mail["errorMessage"] is not null
        ? new JsonObject { ["kind"] = Failed, ["error"] = refusal ?? (string?)mail?["errorMessage"] ?? "Der er ingen afsender eller modtager af mailen.", ["communicationEntityId"] = Store.IdOf(mail ?? []) ?? 0 }
        : new JsonObject { ["kind"] = Sent, ["communicationEntityId"] = Store.IdOf(mail) };

    /// <summary>The addresses sent, else the customer's own e-mail (none where the customer keeps none).</summary>
    private static List<MailAddress> To(Store store, List<MailAddress> sent, int? customer) =>
        sent.Count > 0 || customer is null || store.Find("actors/actor", customer.Value) is not { } actor ? sent
        : (Actors.Read(actor)["emails"] as JsonArray ?? []).Select(it => (string?)it?["email"]?["address"]).Where(it => !string.IsNullOrWhiteSpace(it)).Take(1).Select(it => new MailAddress(it!)).ToList();

    private static List<MailAddress> Addresses(JsonNode? list) => (Shapes.Unwrap(list) as JsonArray ?? []).Select(Address).OfType<MailAddress>().ToList();

    private static MailAddress? Address(JsonNode? node) => (string?)node?["email"] is { Length: > 0 } email ? new MailAddress(email, (string?)node["name"] ?? "") : null;

    private static string? Setting(Store store, string name) =>
        store.All("appBuilder/settings").FirstOrDefault(it => (string?)it["systemName"] == name) is { } setting && (string?)setting["stringValue"] is { Length: > 0 } value ? value : null;

    private static string Digits(JsonNode? node) => string.Concat(((string?)node ?? "").Where(char.IsDigit));

    private static string Amount(JsonNode? node) => Amounts.Number(node).ToString("N2", Danish);

    /// <summary>The page of what was found, in the shape of the client's page (a kept field that its type cannot hold left out).</summary>
    private JsonNode? Page(string service, string operation, List<JsonObject> found, JsonObject sent) => shapes.Of(service, operation) is { } type
        ? shapes.Answer(type, null, GatewayApp.Page(found, sent), found.Count)
        : new JsonObject { ["entries"] = new JsonArray(GatewayApp.Page(found, sent).Select(it => it.DeepClone()).ToArray()), ["overallEntryCount"] = found.Count };
}
