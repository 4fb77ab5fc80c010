using System.Globalization;
using System.Linq;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Ai.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Insights.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// The assistant, from the point of sale: a conversation with the server. Its turns are
/// polled here, one step at a time, until they give an answer or a proposal.
/// </summary>
public sealed class Assistant(RegisterAccess access)
{
    /// <summary>The longest message the assistant takes.</summary>
    public const int MaxMessageLength = 2500;

    /// <summary>
    /// Amounts and quantities are always formatted in Danish, whatever the device culture is. For
    /// example, 1234.5 with N2 becomes 1.234,50.
    /// </summary>
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");
    private static readonly TimeSpan PollEvery = TimeSpan.FromSeconds(1);
    private static readonly TimeSpan GiveUpAfter = TimeSpan.FromMinutes(10);

    /// <summary>What the assistant has cost in the part of the financial period that today
    /// falls in. <see langword="null"/> when the account is not allowed to count the assistant.</summary>
    public async Task<AssistantUsage?> UsageAsync()
    {
        var permissions = access.Permissions;
        // && binds tighter than ||, so this returns null when neither usage permission is held, or
        // when there is no user id to ask for.
        if (!permissions.AiOwnUsage && !permissions.AiTotalUsage || access.UserId is not { } userId)
            return null;

        return await access.Session.CallAsync(async clients =>
        {
            // Local today is compared, inclusively at both ends, with the local dates of each
            // part. A part whose start and end are both today still matches.
            var today = DateTime.Today;

            var period = (await clients.Resolve<IFinancialPeriodApiServiceAsyncClient>()
                .GetFinancialPeriodByDateAsync(new() { Date = new DateTimeOffset(today), OrganizationalUnitId = access.OrganizationalUnitId })).UnwrapValue().GetValueOrDefault();
            // The part of the period that today falls in - its dates are the range the amounts
            // are asked for.
            var part = period?.Parts?.FirstOrDefault(it => it.StartDate.LocalDateTime.Date <= today && it.EndDate.LocalDateTime.Date >= today);

            // With no part covering today there is no range to ask for, so only a message comes
            // back.
            if (part is null)
                return new AssistantUsage(null, null, null, Texts.L("Der er ingen regnskabsperiodeopdeling for i dag."));

            // Each permission sets its own bit: own usage is 1 and total usage is 2, so holding
            // both asks for 3. Holding neither never gets here, because of the check above.
            var propertiesToLoad = (AiBilledAmountProperties)(permissions.AiOwnUsage ? 1 : 0)
                                   | (AiBilledAmountProperties)(permissions.AiTotalUsage ? 2 : 0);
            var amounts = (await clients.Resolve<IAiUsageApiServiceAsyncClient>().GetAiBilledAmountsAsync(new()
            {
                UserId = userId,
                OrganizationalUnitIds = [access.OrganizationalUnitId],
                Range = new(part.StartDate, part.EndDate),
                PropertiesToLoad = propertiesToLoad
            })).UnwrapValue();

            // A part without a display name is labelled by its range in the form dd-MM-yyyy -
            // dd-MM-yyyy.
            var label = !string.IsNullOrWhiteSpace(part.DisplayName)
                ? part.DisplayName
                : $"{part.StartDate.LocalDateTime:dd-MM-yyyy} - {part.EndDate.LocalDateTime:dd-MM-yyyy}";

            // Not allowed to see one of the two counts, it is not there - the page doesn't
            // invent a number.
            return new AssistantUsage(amounts.Own?.Value, amounts.Total?.Value, label, null);
        }, nameof(UsageAsync));
    }

    /// <summary>A text, made nicer.</summary>
    public async Task<string> ImproveTextAsync(string html) =>
        await access.Session.CallAsync(async clients =>
        {
            var improved = (await clients.Resolve<IImproveTextApiServiceAsyncClient>()
                .ImproveTextAsync(new() { Text = html, Kind = TextImproveKind.RichText })).UnwrapValue().ImprovedText;

            // A null or empty improvement falls back to the text that was sent, so the caller
            // never gets an empty result in its place.
            return improved is { Length: > 0 } ? improved : html;
        }, nameof(ImproveTextAsync));

    /// <summary>A note, made nicer, as plain words.</summary>
    public async Task<string> ImprovePlainTextAsync(string text) =>
        await access.Session.CallAsync(async clients =>
        {
            var improved = (await clients.Resolve<IImproveTextApiServiceAsyncClient>()
                .ImproveTextAsync(new() { Text = text, Kind = TextImproveKind.PlainText })).UnwrapValue().ImprovedText;

            // As above: a null or empty improvement gives back the note unchanged.
            return improved is { Length: > 0 } ? improved : text;
        }, nameof(ImprovePlainTextAsync));

    /// <summary>A new conversation.</summary>
    public async Task<int> CreateChatAsync() =>
        await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IAssistantApiServiceAsyncClient>()
                .CreateAssistantChatAsync(new CreateAssistantChatCommand())).UnwrapValue().Id, nameof(CreateChatAsync));

    /// <summary>
    /// Sends a message and waits for the assistant to come to an answer, or to a proposal.
    /// <paramref name="cancel"/> stops the waiting.
    /// </summary>
    public async Task<AssistantAnswer> SendAsync(int chatId, string message, CancellationToken cancel)
    {
        // The message is trimmed before it is sent, so leading and trailing whitespace never
        // reaches the assistant.
        var sent = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IAssistantApiServiceAsyncClient>().SendAssistantChatMessageAsync(new()
            {
                ChatId = chatId,
                Message = message.Trim()
            })).UnwrapValue(), nameof(SendAsync));

        // Only a Created result with a step id has anything to wait for. Any other code, or a
        // missing step id, means the chat is still busy with an earlier message, and the user is
        // told to wait.
        return sent.ResultCode == SendAssistantChatMessageResultCode.Success && sent.AssistantStepId is { } stepId
            ? await WaitAsync(stepId, cancel)
            : new(null, null, null, Texts.L("Assistenten arbejder stadig på det forrige - vent et øjeblik."));
    }

    /// <summary>
    /// Says yes or no to the proposal that is waiting - and then it waits for what that means:
    /// the document, or the assistant, saying what it could not carry through.
    /// </summary>
    public async Task<AssistantAnswer> AnswerProposalAsync(int chatId, bool approve, string? reason, CancellationToken cancel)
    {
        var stepId = await access.Session.CallAsync(async clients =>
        {
            var assistants = clients.Resolve<IAssistantApiServiceAsyncClient>();

            if (approve)
            {
                var approved = (await assistants.ApproveAssistantProposalAsync(new() { ChatId = chatId })).UnwrapValue();
                // A null result, or any code other than Carrying, gives no step. The caller then
                // reports the proposal as no longer open.
                return approved?.ResultCode == ApproveAssistantProposalResultCode.Success ? approved.AssistantStepId : null;
            }

            // A blank or whitespace-only reason is sent as no reason at all, and any other reason
            // is trimmed first.
            var rejected = (await assistants.RejectAssistantProposalAsync(new()
            {
                ChatId = chatId,
                Reason = string.IsNullOrWhiteSpace(reason) ? null : reason.Trim().ToOptional()
            })).UnwrapValue();
            return rejected?.ResultCode == RejectAssistantProposalResultCode.Success ? rejected.AssistantStepId : null;
        }, nameof(AnswerProposalAsync));

        // Approving and rejecting both end here. A step id means the server is carrying the answer
        // out, so its outcome is polled like a reply.
        return stepId is { } id
            ? await WaitAsync(id, cancel)
            : new(null, null, null, Texts.L("Forslaget er ikke længere åbent."));
    }

    private async Task<AssistantAnswer> WaitAsync(int stepId, CancellationToken cancel)
    {
        // The deadline is fixed once, before the first poll. With a 1 s pause and a 10 min limit
        // that is at most about 600 polls, fewer when the calls themselves take time.
        var until = DateTimeOffset.UtcNow + GiveUpAfter;
        while (DateTimeOffset.UtcNow < until)
        {
            var step = await access.Session.CallAsync(async clients =>
                (await clients.Resolve<IAssistantApiServiceAsyncClient>()
                    .GetAssistantChatStepAsync(new() { StepId = stepId })).UnwrapValue().GetValueOrDefault(), nameof(WaitAsync));

            // A missing step, or any state other than Done or Failed, falls through to the pause
            // and is polled again.
            switch (step?.Step.State)
            {
                case AssistantChatStepState.Processed:
                    // A blank reply becomes null, so a step that only produced a proposal or a
                    // document shows no empty text.
                    return new(string.IsNullOrWhiteSpace(step.Step.ReplyText) ? null : step.Step.ReplyText,
                               Proposal(step.Proposal), Created(step.CreateResult), null);

                case AssistantChatStepState.Failed:
                    // A failure without its own error text gets a general message, so the user
                    // always sees a reason.
                    return new(null, null, null,
                        string.IsNullOrWhiteSpace(step.Step.Error) ? Texts.L("Assistenten kunne ikke svare.") : step.Step.Error);
            }

            // When cancel fires, the delay throws OperationCanceledException to the caller instead
            // of returning an answer. A cancel that comes during a server call is not seen until
            // the next pause.
            await Task.Delay(PollEvery, cancel);
        }

        // Reached only when the deadline passes while the step is still neither Done nor Failed.
        return new(null, null, null, Texts.L("Assistenten svarede ikke i tide."));
    }

    // A proposal is a picture of an order, a booking or a payment, so it is shown the way the
    // documents are shown in this application - its lines, its party, its total - and not as raw
    // fields.

    private static AssistantProposalView? Proposal(IAssistantProposal? proposal) => proposal switch
    {
        null => null,

        AssistantSalesOrderProposal d =>
            Order(Texts.L("Salgsordre"), d.CustomerName, d.Items.Select(line => Line(line.DisplayName, line.Quantity, line.UnitPrice, line.DiscountPercent)), d.Total, d.Remark),

        AssistantQuoteProposal d =>
            Order(Texts.L("Tilbud"), d.CustomerName, d.Items.Select(line => Line(line.DisplayName, line.Quantity, line.UnitPrice, line.DiscountPercent)), d.Total, d.Remark),

        AssistantInvoiceProposal d =>
            Order(Texts.L("Faktura"), d.CustomerName, d.Items.Select(line => Line(line.DisplayName, line.Quantity, line.UnitPrice, line.DiscountPercent)), d.Total, d.Remark),

        AssistantPurchaseOrderProposal d =>
            Order(Texts.L("Indkøbsordre"), d.SupplierName, d.Items.Select(line => Line(line.DisplayName, line.Quantity, line.UnitPrice, 0)), d.Total, d.Remark),

        AssistantPurchaseInvoiceProposal d =>
            Order(Texts.L("Købsfaktura"), d.SupplierName, d.Items.Select(line => Line(line.DisplayName, line.Quantity, line.UnitPrice, 0)), d.Total, d.Remark),

        AssistantDraftEntryProposal d => new(
            Texts.LF("Postering i {0}", d.DraftName),
            null,
            [
                $"{d.Date.ToLocalTime():dd-MM-yyyy} · {d.Description}",
                ..(d.Lines ?? []).Select(line => $"{(line.IsDebit ? Texts.L("Debet") : Texts.L("Kredit"))} {line.AccountNumber} {line.AccountName} · {line.Amount.ToString("N2", Danish)}" +
                   (line.ContraAccountNumber is { } contra ? $" · {Texts.L("Modkonto")} {contra} {line.ContraAccountName}" : null))
            ],
            (d.Lines ?? []).Where(line => line.IsDebit).Sum(line => line.Amount), null),

        AssistantInvoicePaymentProposal d => new(
            d.IsPurchase ? Texts.L("Betaling af købsfaktura") : Texts.L("Indbetaling på faktura"),
            d.ActorName,
            [Texts.LF("Faktura {0} · rest {1:N2}", d.InvoiceIdentifier, d.RemainingAmount), Texts.LF("Kladde {0} · {1}", d.DraftName, d.Description)],
            d.Amount, null),

        AssistantAutoSettlementProposal d => new(
            Texts.L("Automatisk udligning"),
            Texts.LF("{0} kunder", d.CustomerCount),
            [.. d.Customers.Select(customer => $"{customer.Name} · {customer.UnsettledAmount.ToString("N2", Danish)}")],
            d.TotalUnsettledAmount, null),

        // A kind nobody has one way of showing yet - its name, so it is not a blank box.
        _ => new(proposal.Kind.ToString(), null, [], null, null)
    };

    /// <summary>
    /// The lines are copied into an array here, so the view holds them as a list rather than as a
    /// deferred query. A blank remark becomes null.
    /// </summary>
    private static AssistantProposalView Order(string title, string? party, IEnumerable<string> lines, decimal total, string? remark) =>
        new(title, party, [.. lines], total, string.IsNullOrWhiteSpace(remark) ? null : remark);

    /// <summary>
    /// For quantity 2, price 1234.5 and discount 10 this gives "2 × name à 1.234,50 (−10 %)". A
    /// discount of 0 adds nothing, and purchase lines always pass 0.
    /// </summary>
    private static string Line(string name, decimal quantity, decimal price, decimal discountPercent) =>
        $"{quantity.ToString("0.##", Danish)} × {name} à {price.ToString("N2", Danish)}" +
        (discountPercent != 0 ? $" (−{discountPercent.ToString("0.##", Danish)} %)" : null);

    /// <summary>What the assistant made, with the document's own id.</summary>
    private static AssistantCreated? Created(IAssistantCreateResult? result) => result switch
    {
        AssistantSalesOrderCreateResult d => new(result.Kind, d.SalesOrderId),
        AssistantQuoteCreateResult d => new(result.Kind, d.QuoteId),
        AssistantInvoiceCreateResult d => new(result.Kind, d.InvoiceId),
        AssistantPurchaseOrderCreateResult d => new(result.Kind, d.PurchaseOrderId),
        AssistantPurchaseInvoiceCreateResult d => new(result.Kind, d.PurchaseInvoiceId),
        AssistantDraftEntryCreateResult d => new(result.Kind, d.DraftId),
        _ => null
    };
}
