/*
 * Wraps the bulk-invoice web service for one register and turns its responses into app-side
 * records. Each public method runs through registerAccess.Session.CallAsync, resolves
 * IBulkInvoiceApiServiceAsyncClient from the given clients and unwraps each response. The calls
 * follow a flow: fetch candidates, invoice the chosen groups, estimate the booking, then start a
 * book-and-send or rebook run and poll it by its GUID for progress and errors. Requests that name
 * invoices build their selection through Selected and pair it with an empty InvoicesFilter. The
 * only state held is the RegisterAccess given to the constructor.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.WorkQueues;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// Bulk invoicing over the web connection: grouped order candidates, invoicing of the
/// chosen grouping, then booking, sending and rebooking of the resulting invoices.
public sealed class BulkInvoicing
{
    /// <summary>
    /// Supplies the session, the organizational unit and the user for every call made here.
    /// </summary>
    private readonly RegisterAccess registerAccess;

    public BulkInvoicing(RegisterAccess access) => registerAccess = access;

    /// <summary>
    /// Upper bound on polling in InvoiceAsync, counted from just after the invoicing has been
    /// queued.
    /// </summary>
    private static readonly TimeSpan Timeout = TimeSpan.FromMinutes(3);

    /// <summary>
    /// Makes two calls within one session call: the candidates for the register's organizational
    /// unit, then the pending-requisition check. A candidate without a customer gets id 0 and an
    /// empty name. Results are sorted by customer name, ignoring case under the current culture, so
    /// "beta" and "Alpha" come out as Alpha, beta.
    /// </summary>
    public async Task<(IReadOnlyList<BulkCandidate> Candidates, bool AnyPendingRequisition)> CandidatesAsync()
    {
        return await registerAccess.Session.CallAsync(async clients =>
        {
            var api = clients.Resolve<IBulkInvoiceApiServiceAsyncClient>();
            var response = (await api.GetBulkInvoicingCandidatesAsync(
                                   new GetBulkInvoicingCandidatesRequest { OrganizationalUnitId = Optional.ToOptional(registerAccess.OrganizationalUnitId) }))
                               .UnwrapValue();
            var candidates = response.Candidates;
            // The check request is sent with no fields set, so it carries no organizational unit.
            var anyPending = (await api.CheckBulkInvoiceSalesOrdersRequisitionsAsync(new CheckBulkInvoiceSalesOrdersRequisitionsRequest()))
                                  .UnwrapValue().AnyPendingRequisition;
            // Each candidate's main order comes first in its order list, followed by any other
            // orders; a null OtherOrders list adds nothing. A blank or whitespace subject becomes
            // null.
            var list = candidates.Select(it => new BulkCandidate(
                         it.Customer?.Id ?? 0,
                         it.Customer?.DisplayValue ?? "",
                         new[] { it.MainOrder }.Concat(it.OtherOrders ?? new List<SalesOrder>()).Select(order => new BulkOrder(
                                 order.Id,
                                 order.Identifier,
                                 string.IsNullOrWhiteSpace(order.Subject) ? null : order.Subject,
                                 order.TotalAmount)).ToList()))
                             .OrderBy(it => it.Customer, StringComparer.CurrentCultureIgnoreCase).ToList();
            return (Candidates: (IReadOnlyList<BulkCandidate>)list, AnyPendingRequisition: anyPending);
        });
    }

    /// Runs the chosen grouping. The invoicing is queued in the background; its
    /// requisitions are polled every second until none is active or the timeout has
    /// passed, and the outcome lists the generated invoices, the failures and whether
    /// any requisition was still running.
    public async Task<BulkInvoicingOutcome> InvoiceAsync(IReadOnlyList<BulkChoice> choices)
    {
        // This first call only queues the work or rejects the grouping; the invoices themselves
        // are read later from the requisitions.
        var result = await registerAccess.Session.CallAsync(async clients =>
        {
            var api = clients.Resolve<IBulkInvoiceApiServiceAsyncClient>();
            return (await api.BulkInvoiceSalesOrdersAsync(new BulkInvoiceSalesOrdersCommand
            {
                SalesOrders = choices.Select(it => new SalesOrdersToInvoice
                {
                    MainSalesOrderId = it.MainOrderId,
                    OtherSalesOrderIds = it.OtherOrderIds.Count > 0 ? Optional.ToOptional<IList<int>>(it.OtherOrderIds.ToList()) : null
                }).ToList()
            })).UnwrapValue();
        });

        switch (result.Kind)
        {
            case BulkInvoiceResultKind.RequisitionsQueued:
                // A null list of queued ids is treated as empty, and the same ids are used for
                // every later state and requisition request.
                var ids = (result.QueuedRequisitionIds ?? new List<int>()).ToList();
                var until = DateTimeOffset.UtcNow + Timeout;
                while (true)
                {
                    var states = await registerAccess.Session.CallAsync(async clients => (await clients.Resolve<IBulkInvoiceApiServiceAsyncClient>()
                                                                                         .GetBulkInvoiceSalesOrdersRequisitionsStatesAsync(
                                                                                              new GetBulkInvoiceSalesOrdersRequisitionsStatesRequest { RequisitionIds = ids })).UnwrapValue());
                    // Only state entries that succeeded and read Active keep the loop going; a
                    // failed state lookup counts as not waiting.
                    var waiting = states.Any(it => it.IsSuccess() && it.UnwrapValue() == BackgroundWorkerRequisitionState.Active);
                    // The state is fetched before the deadline is checked, so at least one fetch
                    // happens. With a three-minute limit and one-second pauses, the loop runs at
                    // most about 180 rounds plus the time spent on calls. If the deadline passes
                    // while some requisitions are still Active, waiting is true and is reported in
                    // the outcome.
                    if (!waiting || DateTimeOffset.UtcNow > until)
                    {
                        // Requisition entries that did not resolve successfully are dropped, so
                        // they appear neither as invoices nor as failures.
                        var requisitions = (await registerAccess.Session.CallAsync(async clients => (await clients.Resolve<IBulkInvoiceApiServiceAsyncClient>().GetBulkInvoiceSalesOrdersRequisitionsAsync
                                                   (new GetBulkInvoiceSalesOrdersRequisitionsRequest { RequisitionIds = ids })).UnwrapValue())).Where(it => it.IsSuccess()).Select(it => it.UnwrapValue()).ToList();
                        // Invoices come from every requisition that has a generated invoice,
                        // whatever its state. Failures come only from the Failed state, and a
                        // blank error message is replaced by the localized unknown-error text.
                        return new BulkInvoicingOutcome(
                            requisitions.Where(it => it.GeneratedInvoice is not null).Select(it => (it.GeneratedInvoice.Id, it.GeneratedInvoice.Identifier)).ToList(),
                            requisitions.Where(it => it.State == BackgroundWorkerRequisitionState.Failed)
                                .Select(it => string.IsNullOrWhiteSpace(it.Error) ? Texts.L("Ukendt fejl") : it.Error!).ToList(), waiting);
                    }
                    // Pause between polls; nothing here cancels the wait, so the caller waits
                    // until the loop exits.
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }

            case BulkInvoiceResultKind.DifferentMetadataUsed:
                // Order identifiers from all metadata conflicts are merged and de-duplicated. For
                // example, conflicts listing [A, B] and [B, C] give "A, B, C" in the message.
                var identifiers = (result.DifferentMetadataErrors ?? new List<SalesOrdersWithDifferentMetadata>()).SelectMany(it => it.Identifiers ?? new List<string>()).Distinct();
                throw new InvalidOperationException(Texts.LF("Ordrerne kan ikke faktureres samlet, de er fra butikker med forskellig bogføring eller lager: {0}", string.Join(", ", identifiers)));

            default:
                // Any result kind not handled above fails loudly instead of returning an empty
                // outcome.
                throw ExhaustiveMatch.Failed(result.Kind);
        }
    }

    /// Estimate of booking the chosen invoices: the total and the counts by EAN and e-mail.
    public async Task<BookingEstimate> EstimateAsync(IReadOnlyList<int> invoiceIds)
    {
        return await registerAccess.Session.CallAsync(async clients =>
        {
            // The selection is the given invoice ids together with an empty filter, the same pair
            // used by BookAndSendAsync.
            var estimate = (await clients.Resolve<IBulkInvoiceApiServiceAsyncClient>().GetInvoicesBookingEstimateAsync(new GetInvoicesBookingEstimateRequest
            {
                InvoicesFilter = new InvoicesFilter(),
                SelectedIds = Selected(invoiceIds)
            })).UnwrapValue();
            return new BookingEstimate(estimate.Total, estimate.WithEanCount, estimate.WithEmailCount, estimate.WithoutEanAndEmailCount);
        });
    }

    /// Books and sends the chosen invoices in the background: the run's GUID when
    /// started, otherwise an error message.
    public async Task<(Guid? Run, string? Error)> BookAndSendAsync(IReadOnlyList<int> invoiceIds, int? reportId, SendBookedInvoiceMethod? only)
    {
        // A null reportId or a null send method sends no value for that option. Of the results,
        // only Success returns a GUID; the others return null with a localized message, and an
        // unknown kind throws.
        return await registerAccess.Session.CallAsync(async clients =>
        {
            var api = clients.Resolve<IBulkInvoiceApiServiceAsyncClient>();
            var result = (await api.BookAndSendInvoicesAsync(new BookAndSendInvoicesCommand
            {
                InvoicesFilter = new InvoicesFilter(),
                SelectedIds = Selected(invoiceIds),
                ReportId = reportId.HasValue ? Optional.ToOptional(reportId.Value) : null,
                SendMethod = only.HasValue ? Optional.ToOptional(only.Value) : null
            })).UnwrapValue();
            return result.Kind switch
            {
                BookAndSendInvoicesResultKind.Success => ((Guid?)result.BulkGuid, (string?)null),
                BookAndSendInvoicesResultKind.ReportIsRequired => (null, Texts.L("Vælg en fakturarapport - den sendes med på mail.")),
                BookAndSendInvoicesResultKind.NothingToBook => (null, Texts.L("Der er ingen fakturakladder at bogføre blandt de valgte.")),
                _ => throw ExhaustiveMatch.Failed(result.Kind)
            };
        });
    }

    /// The booking run's progress so far.
    public async Task<BookingProgress> ProgressAsync(Guid run)
    {
        return await registerAccess.Session.CallAsync(async clients =>
        {
            // The progress is a single snapshot, so the caller must poll this method to follow the
            // run.
            var state = (await clients.Resolve<IBulkInvoiceApiServiceAsyncClient>()
                             .GetInvoicesBookingStateAsync(new GetInvoicesBookingStateRequest { BulkGuid = run })).UnwrapValue();
            return new BookingProgress(state.ProcessedCount, state.FailedCount, state.PendingCount);
        });
    }

    /// The booking run's failed requisitions, from the first page of up to 100.
    public async Task<IReadOnlyList<BookingError>> ErrorsAsync(Guid run)
    {
        return await registerAccess.Session.CallAsync(async clients =>
        {
            // Asks only for the first 100 requisitions in the Failed state; failures beyond that
            // count are not returned.
            var page = (await clients.Resolve<IBulkInvoiceApiServiceAsyncClient>().GetInvoicesBookingRequisitionsPageAsync(
                           new GetInvoicesBookingRequisitionsPageRequest { Offset = 0, Count = 100, BulkGuid = Optional.ToOptional(run), States = Optional.ToOptional<IList<BackgroundWorkerRequisitionState>>(new List<BackgroundWorkerRequisitionState> { BackgroundWorkerRequisitionState.Failed }) }))
                       .UnwrapValue();
            // When the invoice is missing, its numeric id is used as the label. A blank error is
            // replaced by the unknown-error text.
            return (IReadOnlyList<BookingError>)page.Entries.Select(it => new BookingError(it.Invoice?.Identifier ?? $"{it.InvoiceId}", string.IsNullOrWhiteSpace(it.Error) ? Texts.L("Ukendt fejl") : it.Error!)).ToList();
        });
    }

    /// Whether the register's user is an administrator; false when no user is set.
    public async Task<bool> IsAdministratorAsync()
    {
        // With no user set, the expression short-circuits and no session call is made.
        return registerAccess.UserId is { } userId && await registerAccess.Session.CallAsync(clients => Administrators.IsMemberAsync(clients, userId));
    }

    /// Rebooks the chosen invoices in the background: the run's GUID when started,
    /// otherwise an error message.
    public async Task<(Guid? Run, string? Error)> RebookAsync(IReadOnlyList<int> invoiceIds)
    {
        // A rebook run is started without a report or send method. Success returns the run's GUID,
        // NothingToRebook returns a message, and any other kind throws.
        return await registerAccess.Session.CallAsync(async clients =>
        {
            var result = (await clients.Resolve<IBulkInvoiceApiServiceAsyncClient>().RebookInvoicesAsync(new RebookInvoicesCommand
            {
                Filter = new InvoicesFilter(),
                SelectedIds = Selected(invoiceIds)
            })).UnwrapValue();
            return result.Kind switch
            {
                RebookInvoicesResultKind.Success => ((Guid?)result.BulkGuid, (string?)null),
                RebookInvoicesResultKind.NothingToRebook => (null, Texts.L("Der er ingen bogførte fakturaer at genbogføre blandt de valgte.")),
                _ => throw ExhaustiveMatch.Failed(result.Kind)
            };
        });
    }

    /// The rebook run's progress.
    public async Task<BookingProgress> RebookProgressAsync(Guid run)
    {
        return await registerAccess.Session.CallAsync(async clients =>
        {
            // Reads the same processed, failed and pending counts as ProgressAsync, but from the
            // rebook summary, so a GUID from RebookAsync belongs here.
            var summary = (await clients.Resolve<IBulkInvoiceApiServiceAsyncClient>()
                               .GetRebookInvoicesSummaryAsync(new GetRebookInvoicesSummaryRequest { BulkGuid = run })).UnwrapValue();
            return new BookingProgress(summary.ProcessedCount, summary.FailedCount, summary.PendingCount);
        });
    }

    /// The rebook run's failures.
    public async Task<IReadOnlyList<BookingError>> RebookErrorsAsync(Guid run)
    {
        return await registerAccess.Session.CallAsync(async clients =>
        {
            var page = (await clients.Resolve<IBulkInvoiceApiServiceAsyncClient>()
                            .GetRebookInvoicesFailuresAsync(new GetRebookInvoicesFailuresRequest { BulkGuid = run })).UnwrapValue();
            // The label is the entity's identifier, or its numeric id when the identifier is
            // blank. A blank error is replaced by the unknown-error text.
            return (IReadOnlyList<BookingError>)page.Entities.Select(it => new BookingError(string.IsNullOrWhiteSpace(it.Identifier) ? $"{it.EntityId}" : it.Identifier!, string.IsNullOrWhiteSpace(it.Error) ? Texts.L("Ukendt fejl") : it.Error!)).ToList();
        });
    }

    /// <summary>
    /// Builds an include-only selection from a copy of the ids. An empty list gives an include
    /// selection with no ids, not an exclusion.
    /// </summary>
    private static Optional<SelectedIds> Selected(IReadOnlyList<int> invoiceIds) => Optional.ToOptional(
        new SelectedIds { Kind = SelectedIdsKind.Include, IncludeIds = Optional.ToOptional<IReadOnlyList<int>>(invoiceIds.ToList()) });
}
