/*
 * Loads supplier Actors from the server through the register session and keeps JSON copies in the
 * local cache so that supplier lists can still be shown when the server cannot be reached.
 * ListAsync pages through a filtered search and stores the result under the trimmed search text.
 * Known reads the entry that ListAsync stored. AllAsync pages through every supplier to build
 * picker items, keeps them in memory and also stores them in the cache. CreateAsync builds the
 * updates for a new organisation Actor. The purchase-order, receipt and invoice reads ask for the
 * first 100 entries and do not write to the cache.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Mobile.Receiving;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using System.Text.Json;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>Suppliers -- org Actors carrying the Supplier role; their purchase orders and receipts.</summary>
public sealed class Suppliers
{
    /// <summary>
    /// Gives access to the Session that runs every server call here and to the Cache that holds the
    /// offline copies.
    /// </summary>
    private readonly RegisterAccess _access;
    /// <summary>
    /// Caps ListAsync: with PageSize at 100 the loop requests offsets 0, 100 and 200, so it makes
    /// at most three calls and returns at most 300 entries.
    /// </summary>
    public const int MaxListed = 300;
    private const int PageSize = 100;

    public Suppliers(RegisterAccess access) => _access = access;

    /// <summary>
    /// Returns the list that ListAsync last stored for the same search, or null if none was stored.
    /// A null search and a whitespace-only search both trim to the key "", so they share one entry.
    /// </summary>
    public IReadOnlyList<CustomerListItem>? Known(string? search)
    {
        var cached = _access.Cache.Get("suppliers", search?.Trim() ?? "");
        return cached is null ? null
            : JsonSerializer.Deserialize<List<CustomerListItem>>(cached.Payload, Json);
    }

    public async Task<IReadOnlyList<CustomerListItem>> ListAsync(string? search)
    {
        try
        {
            var all = new List<CustomerListItem>();
            // The loop ends when offset reaches MaxListed or when a page comes back short,
            // whichever happens first.
            for (var offset = 0; offset < MaxListed; offset += PageSize)
            {
                var page = await _access.Session.CallAsync(async (IAppContainer clients) => (await clients
                    .Resolve<IActorApiServiceAsyncClient>().GetActorsPageAsync(new GetActorsPageRequest
                    {
                        Offset = offset, Count = PageSize,
                        RoleSystemName = "Supplier".ToOptional(),
                        SearchPattern = string.IsNullOrWhiteSpace(search) ? null : search.Trim().ToOptional(),
                        PropertiesToLoad = ActorProperties.FieldSet | ActorProperties.Emails
                            | ActorProperties.Phones | ActorProperties.FieldSet | ActorProperties.Addresses
                    })).UnwrapValue().Entries, "ListAsync");
                all.AddRange(page.Select(Customers.Item));
                // A page shorter than PageSize means the server has nothing further. For example,
                // 250 matches arrive as pages of 100, 100 and 50, and the loop stops after the
                // third.
                if (page.Count < PageSize) break;
            }
            // This line runs only after every page has loaded. If a call throws partway through
            // paging, nothing is cached and any earlier entry for this search stays as it was.
            _access.Cache.Put("suppliers", search?.Trim() ?? "", JsonSerializer.Serialize(all, Json));
            return all;
        }
        catch (OfflineException)
        {
            // Only OfflineException is handled here. The cached list for the same search is
            // returned if one exists, otherwise the exception is rethrown. Other exceptions go
            // straight to the caller.
            if (Known(search) is { } known) return known;
            throw;
        }
    }

    /// <summary>Names of every supplier, taken from <see cref="AllAsync"/>.</summary>
    public async Task<IReadOnlyList<string>> NamesAsync()
        => (await AllAsync()).Select(it => it.Name).Distinct().ToList();

    /// <summary>Every supplier Actor with its ref, for pickers (e.g. the purchase-order supplier).</summary>
    public async Task<IReadOnlyList<NamedItem>> AllAsync()
    {
        // Once _all is set, every later call on this instance returns it without a server call,
        // including calls made after CreateAsync has added a supplier.
        if (_all is not null) return _all;
        try
        {
            var all = new List<NamedItem>();
            // This loop has no upper bound. It ends only when a page holds fewer than PageSize
            // entries.
            for (var offset = 0; ; offset += PageSize)
            {
                var page = await _access.Session.CallAsync(async (IAppContainer clients)
                    => (await clients
                        .Resolve<IActorApiServiceAsyncClient>().GetActorsPageAsync(new GetActorsPageRequest
                        {
                            Offset = offset, Count = PageSize, RoleSystemName = "Supplier".ToOptional(),
                            PropertiesToLoad = default
                        })).UnwrapValue().Entries, "AllAsync");
                // Entries with blank ActorText are dropped. The break test below still uses the
                // raw page.Count, so filtering out entries does not end the paging early.
                all.AddRange(page.Where(it => !string.IsNullOrWhiteSpace(it.ActorText))
                    .Select(it => new NamedItem(it.Id, it.ActorText!)));
                if (page.Count < PageSize) break;
            }
            // Sorted by name ignoring case under the current culture before being stored, so the
            // offline copy keeps the same order.
            _all = all.OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
            _access.Cache.Put("suppliers.all", "items", JsonSerializer.Serialize(_all, Json));
            return _all;
        }
        catch (OfflineException)
        {
            // The offline copy is returned without being stored in _all, so the next call tries
            // the server again. With no cached copy the caller gets an empty list rather than an
            // exception.
            var cached = _access.Cache.Get("suppliers.all", "items");
            return cached is null
                ? new List<NamedItem>()
                : JsonSerializer.Deserialize<List<NamedItem>>(cached.Payload, Json) ?? new List<NamedItem>();
        }
    }

    private IReadOnlyList<NamedItem>? _all;
    private const int NamesPageSize = 100;

    /// <summary>Create a supplier -- an org Actor carrying the Supplier role.</summary>
    public async Task<int> CreateAsync(string name, string cvr, string phone, string email)
    {
        // The organisation fieldset update is always included. A blank cvr leaves
        // OrganizationalIdentifier null instead of sending an empty string.
        var updates = new List<IModelUpdateContract<Actor>>
        {
            new ChangeOrganizationFieldsetUpdate
            {
                OrganizationName = name.Trim().ToOptionalNullableRefType(),
                OrganizationalIdentifier = string.IsNullOrWhiteSpace(cvr) ? null : cvr.Trim().ToOptionalNullableRefType()
            }
        };
        // Email and phone are optional. Each is trimmed and added only when it is not blank, and
        // the email is marked as primary.
        if (!string.IsNullOrWhiteSpace(email))
            updates.Add(new AddEmailUpdate { Address = email.Trim(), MakePrimary = true });
        if (!string.IsNullOrWhiteSpace(phone))
            updates.Add(new AddPhoneModelUpdate { PhoneKind = PhoneKind.Office, PhoneNumber = phone.Trim() });
        // The new Actor carries both the Supplier and Organization roles. The int returned is the
        // unwrapped result of CreateActorAsync.
        return await _access.Session.CallAsync(async (IAppContainer clients) => (await clients
            .Resolve<IActorApiServiceAsyncClient>().CreateActorAsync(new CreateActorCommand
            {
                RoleNames = new List<string> { "Supplier", "Organization" },
                ModelUpdates = updates
            })).UnwrapValue(), "CreateAsync");
    }

    /// <summary>This supplier's purchase orders -- READ, only while online.</summary>
    public async Task<IReadOnlyList<ProductDocument>> PurchaseOrdersAsync(int supplierId)
        => await _access.Session.CallAsync(async (IAppContainer clients) => (await clients
            .Resolve<IPurchaseOrderApiServiceAsyncClient>().GetPurchaseOrdersPageAsync(
                new GetPurchaseOrdersPageRequest { Offset = 0, Count = 100, SupplierActorId = supplierId.ToOptional() }))
                .UnwrapValue().Entries
            .Select(it => new ProductDocument(it.Id, it.Identifier, it.CreatedInfo?.ModifiedAt, null,
                Documents.PurchaseOrderStateName(it.State), it.TotalAmount))
            .OrderByDescending(it => it.Date).ToList(), "PurchaseOrdersAsync");

    /// <summary>This supplier's goods receipts -- READ.</summary>
    public async Task<IReadOnlyList<ProductDocument>> ReceiptsAsync(int supplierId)
        => await _access.Session.CallAsync(async (IAppContainer clients) => (await clients
            .Resolve<IPurchaseDeliveryApiServiceAsyncClient>().GetPurchaseDeliveriesPageAsync(
                new GetPurchaseDeliveriesPageRequest { Offset = 0, Count = 100,
                    PropertiesToLoad = default,
                    SupplierActorId = supplierId.ToOptional() })).UnwrapValue().Entries
            .Select(it => new ProductDocument(it.Id, it.Identifier, it.DeliveryDate,
                string.IsNullOrWhiteSpace(it.SupplierReference) ? null : it.SupplierReference,
                GoodsReceiptService.StateName(it.State), 0m))
            .OrderByDescending(it => it.Date).ToList(), "ReceiptsAsync");

    /// <summary>This supplier's purchase invoices -- the debt counterpart of their receipts. Not
    /// Cancelled; `unpaidOnly` keeps only those with something still owed. READ.</summary>
    public async Task<IReadOnlyList<SupplierInvoice>> InvoicesAsync(int supplierId, bool unpaidOnly)
        => await _access.Session.CallAsync(async (IAppContainer clients) => (await clients
            .Resolve<IPurchaseInvoiceApiServiceAsyncClient>().GetPurchaseInvoicesPageAsync(
                new GetPurchaseInvoicesPageRequest { Offset = 0, Count = 100,
                    PropertiesToLoad = default,
                    SupplierActorId = supplierId.ToOptional(),
                    ExcludeStates = new List<PurchaseInvoiceState>
                    {
                        PurchaseInvoiceState.Discarded
                    }.ToOptional<IList<PurchaseInvoiceState>>(),
                    RemainingFilter = unpaidOnly
                        ? new Range<decimal?>(0.01m, null).ToOptional() : null }))
                .UnwrapValue().Entries
            .Select(it => it.PurchaseInvoice)
            .Select(it => new SupplierInvoice(it.Id, it.Identifier,
                string.IsNullOrWhiteSpace(it.SupplierReference) ? null : it.SupplierReference,
                string.IsNullOrWhiteSpace(it.Subject) ? null : it.Subject, it.InvoiceDate,
                it.PaymentDate, it.TotalAmount, it.RemainingAmount, it.State))
            .OrderByDescending(it => it.InvoiceDate).ToList(), "InvoicesAsync");

    /// <summary>
    /// These Web defaults are used for every serialize and deserialize in this class, so cached
    /// payloads are read back with the same naming rules they were written with.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);
}
