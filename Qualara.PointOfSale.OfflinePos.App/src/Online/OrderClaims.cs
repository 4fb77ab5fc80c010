/*
 * Reads and changes sales-order claims through the register session, where each server call
 * resolves its service client inside access.Session.CallAsync. Claim listings for one order, or
 * paged across all orders, are built by the shared Row mapper; paged rows also get order and
 * customer data, then one batched actor lookup fills in supplier names. MatchCandidatesAsync joins
 * the claimable invoice lines to the order's lines by product and variant, and the
 * ClaimMatchCandidate values it produces are what MatchAsync takes. Commands with result codes
 * return null on success or a message to show.
 */
using System.Linq;
using Qualara.Core.Contract.Api;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.App;
using Qualara.PointOfSale.OfflinePos.Store;

using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>Order claims (Reklamationer) for an opened order (show-account group E).</summary>
public sealed class OrderClaims(RegisterAccess access)
{
    /// <summary>The claims of the show-account order, newest first.</summary>
    public async Task<IReadOnlyList<OrderClaimRow>> ListAsync(int salesOrderId)
    {
        var claims = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<ISalesOrderClaimApiServiceAsyncClient>().GetSalesOrderClaimsAsync(
                new GetSalesOrderClaimsRequest { SalesOrderId = salesOrderId })).UnwrapValue());
        // Sorting happens client side, newest CreatedInfo.ModifiedAt first, over everything the
        // server returns for the order.
        return claims.OrderByDescending(it => it.CreatedInfo.ModifiedAt).Select(Row).ToList();
    }

    /// <summary>Up to <see cref="MaxListed"/> claims, newest first, optionally filtered by a
    /// search pattern — claims administration's single page (05d). The supplier names are
    /// looked up afterwards for the suppliers the claims name.</summary>
    public const int MaxListed = 300;

    /// <summary>The server page size.</summary>
    private const int PageSize = 100;

    public async Task<IReadOnlyList<OrderClaimRow>> PageAsync(string? search)
    {
        var rows = new List<OrderClaimRow>();
        // Offsets run 0, 100 and 200, so at most three requests and 300 rows.
        for (var offset = 0; offset < MaxListed; offset += PageSize)
        {
            // A blank search sends no pattern, and other searches are trimmed. The server sorts by
            // CreatedAt descending, so successive offsets continue the same order.
            var batch = await access.Session.CallAsync(async clients =>
                (await clients.Resolve<ISalesOrderClaimApiServiceAsyncClient>().GetSalesOrderClaimsPageAsync(
                    new GetSalesOrderClaimsPageRequest
                    {
                        Offset = offset,
                        Count = PageSize,
                        SearchPattern = string.IsNullOrWhiteSpace(search) ? null : search.Trim().ToOptional(),
                        SortInfo = [new SalesOrderClaimSortInfo { Property = SalesOrderClaimSortProperty.CreatedAt, SortDirection = SortDirection.Descending }],
                    })).UnwrapValue().Entries);
            // The order identifier and customer name stay null when the claim carries no sales
            // order.
            rows.AddRange(batch.Select(it => Row(it) with { SalesOrder = it.SalesOrder?.Identifier, Customer = it.SalesOrder?.Customer?.FullName }));
            // A short batch is the last page. With 100, 100 and 37 entries the loop stops after
            // the third request with 237 rows.
            if (batch.Count < PageSize) break;
        }
        // OfType<int> drops claims without a supplier, and Distinct makes each actor requested
        // once.
        var supplierIds = rows.Select(it => it.SupplierId).OfType<int>().Distinct().ToList();
        // No claim names a supplier, so the actor request is skipped.
        if (supplierIds is { Count: > 0 })
        {
            // Count equals the number of requested IDs, so one page can hold every supplier;
            // Customers.Item reduces each actor to an ID and a name.
            var names = (await access.Session.CallAsync(async clients =>
                (await clients.Resolve<IActorApiServiceAsyncClient>().GetActorsPageAsync(
                    new GetActorsPageRequest { Offset = 0, Count = supplierIds.Count, ActorIds = supplierIds.ToOptional<IList<int>>(), PropertiesToLoad = ActorProperties.FieldSet })).UnwrapValue().Entries))
                .Select(Customers.Item).ToDictionary(it => it.Id, it => it.Name);
            // A row whose supplier was not returned keeps its Supplier value unchanged.
            rows = rows.Select(it => it.SupplierId is { } supplierId && names.GetValueOrDefault(supplierId) is { } name ? it with { Supplier = name } : it).ToList();
        }
        return rows;
    }

    /// <summary>
    /// A claim counts as deleted when DeleteInfo has a time. It counts as matched when it has an
    /// invoice line. The invoice ID falls back to the invoice of the matched line.
    /// </summary>
    private static OrderClaimRow Row(SalesOrderClaim it) => new(
        it.Id,
        it.SalesOrderId,
        it.CreatedInfo.ModifiedAt,
        it.ItemDisplayName,
        it.Quantity,
        it.State == SalesOrderClaimState.Open,
        it.DeleteInfo?.At is not null,
        it.BookingState,
        it.PurchaseInvoice?.Identifier,
        it.PurchaseInvoiceItemId is not null,
        it.ClosedInfo?.At)
    {
        SupplierId = it.SupplierActorId,
        SalesOrderItemId = it.SalesOrderItemId,
        PurchaseInvoiceItemId = it.PurchaseInvoiceItemId,
        PurchaseInvoiceId = it.PurchaseInvoiceId ?? it.PurchaseInvoiceItemInvoiceId,
    };

    /// <summary>Per claim: the purchase-invoice lines that could take it (match dialog, 05d).</summary>
    public async Task<IReadOnlyDictionary<int, IReadOnlyList<ClaimMatchCandidate>>> MatchCandidatesAsync(int salesOrderId, IReadOnlyList<OrderClaimRow> claims)
    {
        // Candidate lines and order lines are fetched within the same session call.
        return await access.Session.CallAsync(async clients =>
        {
            // A missing value becomes null and is treated as having no candidates below.
            var candidates = (await clients.Resolve<ISalesOrderClaimApiServiceAsyncClient>().GetSalesOrderClaimMatchCandidatesAsync(
                new GetSalesOrderClaimMatchCandidatesRequest { SalesOrderId = salesOrderId })).UnwrapValue().GetValueOrDefault();
            // The order lines by product — each claim follows the product of the claimed line.
            var order = (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrderAsync(
                new GetSalesOrderRequest { Id = salesOrderId, PropertiesToLoad = SalesOrderProperties.SalesOrderItems.ToOptional() })).UnwrapValue().GetValueOrDefault();
            // Maps each order line ID to its product, variant and action code; a missing order
            // gives an empty map.
            var products = (order?.SalesOrderItems ?? [])
                .ToDictionary(it => it.Id, it => (it.InventoryItemData?.ProductId, it.InventoryItemData?.VariantId, it.ContraAccountSettings?.ActionCodeId));
            // These are claims already placed on invoice lines, used to work out how much of each
            // line is taken.
            var itemClaims = candidates?.PurchaseInvoiceItemClaims ?? [];
            var byClaim = new Dictionary<int, IReadOnlyList<ClaimMatchCandidate>>();
            // Only claims with CanMatch get an entry, so other claim IDs are absent from the
            // result.
            foreach (var claim in claims.Where(it => it.CanMatch))
            {
                // Item1 is the product, Item2 the variant, Item3 the action code. An unknown order
                // line gives all nulls, which matches only invoice lines whose product and variant
                // are both null.
                var product = products.GetValueOrDefault(claim.SalesOrderItemId);
                byClaim[claim.Id] = (candidates?.PurchaseInvoiceItems ?? [])
                    .Where(it => it.PurchaseInvoiceItem?.InventoryItemData is { } data && data.ProductId == product.Item1 && data.VariantId == product.Item2)
                    .Select(it =>
                    {
                        var line = it.PurchaseInvoiceItem!;
                        // The current claim is excluded so that re-matching it does not count its
                        // own earlier quantity against the line.
                        var others = itemClaims.Where(other => other.PurchaseInvoiceItemId == line.Id && other.Id != claim.Id).ToList();
                        // Credit lines carry negative quantities, hence Abs. A line of -5 with 2
                        // claimed elsewhere leaves 3.
                        var left = Math.Abs(line.Quantity) - others.Sum(other => other.Quantity);
                        // A claim of 4 on that line is offered 3; a claim of 2 is offered 2.
                        var quantity = Math.Min(claim.Quantity, left);
                        // Booking must be able to take the claim, and the line must not be used up
                        // wholly by this claim alone. With no other claims, a claim of 5 on a line
                        // of -5 is not usable, but a claim of 3 is.
                        var usable = it.CanBookingHandleClaim && (others.Count > 0 || quantity < Math.Abs(line.Quantity));
                        // The action code comes from the claimed order line and is passed on to
                        // MatchAsync, where a null value is refused.
                        return new ClaimMatchCandidate(line.Id, it.PurchaseInvoiceIdentifier, line.InventoryItemData?.DisplayName ?? "", left, quantity, usable)
                        {
                            SalesOrderItemId = claim.SalesOrderItemId,
                            ClaimActionCodeId = product.Item3,
                        };
                    })
                    .Where(it => it.Left > 0)
                    .ToList();
            }
            // Lines with nothing left are filtered out, so a claim may map to an empty list.
            return byClaim;
        });
    }

    /// <summary>
    /// MatchAsync returns this instance on SupplierMismatch. Being public lets a caller tell that
    /// answer apart and call again with overwriteSupplier.
    /// </summary>
    public static readonly string SupplierMismatchQuestion = Texts.K("Brug købsfakturaens leverandør på disse reklamationer?");

    /// <summary>Attaches the claim to a credit-note line, or detaches it when the line is null
    /// (claims edit dialog, 05d). Null means done; the headline says otherwise.</summary>
    public async Task<string?> MatchAsync(int claimId, ClaimMatchCandidate? line, bool overwriteSupplier = false)
    {
        var result = await access.Session.CallAsync(async clients =>
        {
            // A candidate with an action code becomes an add change. A candidate without one
            // throws before any request is sent. A null line becomes a remove change for claimId.
            var api = clients.Resolve<ISalesOrderClaimApiServiceAsyncClient>();
            // A line without an action code cannot take a claim.
            var change = (IClaimMatchChange)(line is { ClaimActionCodeId: { } actionCodeId }
                ? new AddClaimMatchChange { SalesOrderItemId = line.SalesOrderItemId, PurchaseInvoiceItemId = line.PurchaseInvoiceItemId, Quantity = line.Quantity, ClaimActionCodeId = actionCodeId }
                : line is not null
                    ? throw new InvalidOperationException(Texts.L("Ordrelinjen har ingen forkode til reklamationer."))
                    : new RemoveClaimMatchChange { ClaimId = claimId });
            // The command carries one change, and CanOverwriteClaimSupplier is only set when
            // overwriteSupplier is true.
            return (await api.MatchSalesOrderClaimsAsync(new MatchSalesOrderClaimsCommand
            {
                Changes = [change],
                CanOverwriteClaimSupplier = overwriteSupplier ? true.ToOptional() : null,
            })).UnwrapValue();
        });
        // Each known result code maps to null or a message, and an unlisted code throws through
        // ExhaustiveMatch.Failed.
        return result.Code switch
        {
            MatchSalesOrderClaimsResultCode.Success => null,
            MatchSalesOrderClaimsResultCode.ClaimActionCodeNotDefined => Texts.L("Der er ingen forkode til reklamationer i Sapera."),
            MatchSalesOrderClaimsResultCode.PurchaseInvoiceDiscarded => Texts.L("Købsfakturaen er kasseret."),
            MatchSalesOrderClaimsResultCode.PurchaseInvoiceItemNotNegative => Texts.L("Købsfakturalinjen er ikke en kreditlinje."),
            MatchSalesOrderClaimsResultCode.ItemHasOtherActionCode => Texts.L("Ordrelinjen har en anden forkode."),
            MatchSalesOrderClaimsResultCode.ItemIsNotClaim => Texts.L("Ordrelinjen er ikke en reklamation."),
            MatchSalesOrderClaimsResultCode.PurchaseInvoiceItemQuantityExceeded => Texts.L("Købsfakturalinjens antal er brugt op."),
            MatchSalesOrderClaimsResultCode.SalesOrderItemQuantityExceeded => Texts.L("Ordrelinjens antal er overskredet."),
            MatchSalesOrderClaimsResultCode.ContraAccountNotResolved => Texts.L("Modkontoen kunne ikke findes."),
            MatchSalesOrderClaimsResultCode.ProductMismatch => Texts.L("Produkterne er ikke de samme."),
            MatchSalesOrderClaimsResultCode.DifferentAccountingMetadataRecordsAreUsed => Texts.L("Ordren og købsfakturaen hører til forskellige regnskaber."),
            MatchSalesOrderClaimsResultCode.SalesOrderDiscarded => Texts.L("Ordren er kasseret."),
            MatchSalesOrderClaimsResultCode.ClaimChanged => Texts.L("Reklamationen er ændret imens. Prøv igen."),
            MatchSalesOrderClaimsResultCode.ItemCannotBeChanged => Texts.L("Linjen kan ikke ændres."),
            MatchSalesOrderClaimsResultCode.PurchaseInvoiceIsBeingProcessed => Texts.L("Købsfakturaen er ved at blive behandlet."),
            MatchSalesOrderClaimsResultCode.PurchaseInvoiceItemHasContraAccount => Texts.L("Købsfakturalinjen har allerede en modkonto."),
            MatchSalesOrderClaimsResultCode.PurchaseInvoiceItemNotFullyClaimed => Texts.L("Købsfakturalinjen skal matches fuldt ud - match i Sapera."),
            MatchSalesOrderClaimsResultCode.SupplierMismatch => SupplierMismatchQuestion,
            _ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(result.Code),
        };
    }

    /// <summary>Marks the claim Open or Closed (the up/down toggle, 05d). Null means done; otherwise a headline.</summary>
    public async Task<string?> SetOpenAsync(int claimId, bool open)
    {
        // True sets the claim Open and false sets it Closed.
        var result = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<ISalesOrderClaimApiServiceAsyncClient>().SetSalesOrderClaimStateAsync(
                new SetSalesOrderClaimStateCommand { ClaimId = claimId, State = open ? SalesOrderClaimState.Open : SalesOrderClaimState.Closed })).UnwrapValue());
        // Any code other than Success and HandledByBooking throws instead of returning a message.
        return result.Code switch
        {
            SetSalesOrderClaimStateResultCode.Success => null,
            SetSalesOrderClaimStateResultCode.HandledByBooking => Texts.L("Reklamationen er håndteret ved bogføring og kan ikke genåbnes."),
            _ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(result.Code),
        };
    }

    /// <summary>Changes the claim's supplier (claims edit dialog, 05d).</summary>
    public async Task SetSupplierAsync(int claimId, int supplierId)
        => (await access.Session.CallAsync(async clients =>
            await clients.Resolve<ISalesOrderClaimApiServiceAsyncClient>().SetSalesOrderClaimSupplierAsync(
                new SetSalesOrderClaimSupplierCommand { ClaimId = claimId, SupplierActorId = supplierId }))).EnsureSuccess();

    /// <summary>Marks the claim as handled manually (05d).</summary>
    public async Task MarkHandledManuallyAsync(int claimId)
        => (await access.Session.CallAsync(async clients =>
            await clients.Resolve<ISalesOrderClaimApiServiceAsyncClient>().MarkSalesOrderClaimHandledManuallyAsync(
                new MarkSalesOrderClaimHandledManuallyCommand { ClaimId = claimId }))).EnsureSuccess();
}
