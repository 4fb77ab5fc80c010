/*
 * Wraps the stock-draft web services for one organizational unit. It lists drafts and their
 * unbooked lines, adds goods, and runs operations on a whole draft, such as booking, resets,
 * reservations, moves and reverts. Each server call goes through access.Session.CallAsync, which
 * resolves typed service clients, and each reply passes through UnwrapValue or EnsureSuccess
 * before its value is used. Work that the server runs as a background requisition is started first
 * and then polled every two seconds until it reaches a final state or hits a three- or five-minute
 * limit; anything but success comes back as a localized message. The only state the instance keeps
 * is LastDraftId, which AddAsync sets, and local-day bounds for dates come from StartOfDay and
 * EndOfDay.
 */
using System.Text.RegularExpressions;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.WorkQueues;
using ExhaustiveMatching;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Actors.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Reads and creates draft baskets. A draft is an open basket of goods that will become a stock movement
/// when it is settled: a delivery raises the stock and a sale lowers it.
/// </summary>
public sealed class StockDrafts
{
    /// <summary>
    /// Keeps the register access and the clock. The access supplies the session, the organizational
    /// unit id and the user name that every call below uses. Because the clock is a TimeProvider,
    /// the stock dates and polling deadlines follow whatever time source is passed in.
    /// </summary>
    public StockDrafts(RegisterAccess access, TimeProvider time) { this.access = access; this.time = time; }

    /// <summary>
    /// Source of the session, OrganizationalUnitId and UserName. It is assigned only in the
    /// constructor.
    /// </summary>
    private RegisterAccess access;

    /// <summary>
    /// Clock used in two ways: GetLocalNow dates new lines in AddAsync, and GetUtcNow sets and
    /// checks the polling deadlines.
    /// </summary>
    private TimeProvider time;

    /// <summary>
    /// The name a system basket shows in the stock app: its English name goes through the store's translations,
    /// the way the back office labels it. A basket the user named keeps that name.
    /// </summary>
    public static string DisplayName(string name)
        => SystemDraftNames.TryGetValue(name.Trim(), out var key) ? Texts.L(key) : name;

    /// <summary>What each kind of stock draft is called.</summary>
    private static readonly Dictionary<StockDraftKind, string> KindNames = new()
    {
        [StockDraftKind.Settlement]              = Texts.K("Optælling"),
        [StockDraftKind.Delivery]              = Texts.K("Tilgang"),
        [StockDraftKind.InternalTransfer]   = Texts.K("Intern overførsel"),
        [StockDraftKind.Fraud]               = Texts.K("Svind"),
        [StockDraftKind.StockAdjustment]         = Texts.K("Regulering"),
        [StockDraftKind.Deprecation]        = Texts.K("Nedskrivning"),
        [StockDraftKind.Claims]          = Texts.K("Reklamation"),
    };

    /// <summary>What a system basket is called, by its English name.</summary>
    private static readonly Dictionary<string, string> SystemDraftNames = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Settlement"]       = Texts.K("Afstemning"),
        ["Delivery"]         = Texts.K("Levering"),
        ["Daily"]            = Texts.K("Daglig"),
        ["InternalTransfer"] = Texts.K("Intern overførsel"),
        ["Fraud"]            = Texts.K("Svind"),
        ["InternalUse"]      = Texts.K("Internt forbrug"),
        ["StockAdjustment"]  = Texts.K("Regulering"),
        ["Deprecation"]      = Texts.K("Afskrivning"),
        ["Claims"]           = Texts.K("Reklamationer"),
    };

    /// <summary>
    /// Looks up the text key for a draft kind and translates it with Texts.L on every call, so the
    /// current language applies rather than the one in use when the static table was built. A kind
    /// with no entry in KindNames falls back to the generic draft key.
    /// </summary>
    public static string KindName(StockDraftKind kind)
        => Texts.L(KindNames.GetValueOrDefault(kind, Texts.K("Kladde")));

    /// <summary>The draft that most recently received goods.</summary>
    public int? LastDraftId { get; private set; }

    /// <summary>
    /// The drafts that belong to this ou, each with how many lines are in it already, sorted by name; a hidden draft
    /// is left out.
    /// </summary>
    public async Task<IReadOnlyList<StockDraftSummary>> ListAsync()
    {
        // Fetches, in one call, the info of every draft belonging to the current unit. Each item
        // carries the draft together with its entry count.
        var found = await access.Session.CallAsync(async clients
            => (await clients.Resolve<IStockDraftApiServiceAsyncClient>().GetAllStockDraftsInfoAsync(new()
               {
                   BelongsToOrganizationalUnitId = access.OrganizationalUnitId
               })).UnwrapValue());

        // Hidden drafts are dropped before mapping. Names go through DisplayName so system baskets
        // show translated, and the sort runs afterwards on the shown name using a culture-aware,
        // case-insensitive comparer. IsCount is true only for Settlement and StockAdjustment;
        // every other kind gets false.
        return found.Where(it => !it.StockDraft.IsHidden)
                    .Select(it => new StockDraftSummary(it.StockDraft.Id, DisplayName(it.StockDraft.DisplayName), KindName(it.StockDraft.Kind),
                                                        it.StockDraftEntriesCount, it.StockDraft.IsNegativeCountInEntryAllowed,
                                                        it.StockDraft.IsZeroCountInEntryAllowed, it.StockDraft.IsAutoBookPossible) { IsCount = it.StockDraft.Kind is StockDraftKind.Settlement or StockDraftKind.StockAdjustment, DraftKind = it.StockDraft.Kind })
                    .OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase)
                    .ToList();
    }

    /// <summary>
    /// The unbooked goods in a draft, newest first, with their suppliers, what is in stock at their location and
    /// whether they are already part of a transfer.
    /// </summary>
    public async Task<IReadOnlyList<StockDraftLine>> LinesAsync(int draftId)
    {
        // All four lookups run inside one session call and return as a tuple. The supplier, stock
        // and transfer lookups therefore share the resolved clients of the line fetch, and each
        // depends only on its result.
        var (found, suppliers, stockCounts, transferLines) = await access.Session.CallAsync(async clients =>
        {
            // Fetches every entry of the draft, booked or not. Booked entries are filtered out at
            // every later step and are never shown.
            var found = (await clients.Resolve<IStockDraftEntryApiServiceAsyncClient>()
                            .GetStockDraftEntriesAsync(new() { StockDraftId = draftId })).UnwrapValue();

            // The actors behind the suppliers, resolved to what the line shows: a company by name, otherwise by person
            // name.
            var ids = found.Where(it => !it.IsBooked && it.SupplierActorId is not null)
                           .Select(it => it.SupplierActorId!.Value)
                           .Distinct()
                           .ToList();

            // Starts empty, so when no open line has a supplier the actor call is skipped and
            // every line's Supplier ends up null.
            Dictionary<int, string> names = new();

            // The actor service is called only when at least one distinct supplier id was found.
            if (ids.Count > 0)
            {
                // Asks only for the field set of each actor, which holds the organization and
                // person parts used to build the name.
                var found_actors = await clients.Resolve<IActorApiServiceAsyncClient>()
                                                .GetActorsAsync(new()
                                                {
                                                    Ids = ids,
                                                    PropertiesToLoad = ActorProperties.FieldSet
                                                });

                // A non-empty organization name wins. Otherwise first and last name are joined and
                // trimmed: first name Ann with no last name gives "Ann", and an actor with neither
                // name gives an empty string.
                names = found_actors.UnwrapValue().ToDictionary(it => it.Id,
                                                                it => it.OrganizationFieldset?.OrganizationName is { Length: > 0 } organization
                                                                      ? organization
                                                                      : $"{it.PersonFieldset?.FirstName} {it.PersonFieldset?.LastName}".Trim());
            }

            // What is in stock at each line's location at the end of the line's stock date.
            var open = found.Where(it => !it.IsBooked && it.ProductLocationId > 0).ToList();

            // Keyed by entry id. A line with no successful availability answer has no key here, so
            // its StockCount becomes null.
            Dictionary<int, decimal> stock = new();

            // Only open lines with a location id above zero are sent, so a line without a location
            // never receives a stock count.
            if (open.Count > 0)
            {
                // Each request names the line's unit, location, product and variant, plus the last
                // tick of the line's stock date. A line dated 14:30 on a given day is asked about
                // at 23:59:59.9999999 of that day, so movements later that day are included.
                var availability = (await clients.Resolve<IStockEntryApiServiceAsyncClient>()
                                                 .GetStockItemsInLocationAvailabilityAsync(new()
                                                 {
                                                     StockItems = open.Select(it => new StockItemAndLocation
                                                                                    {
                                                                                        OrganizationalUnitId = it.OrganizationalUnitId,
                                                                                        LocationId           = it.ProductLocationId,
                                                                                        ProductId            = it.Product.Id,
                                                                                        VariantId            = it.ProductVariant?.Id,
                                                                                        StockDate            = it.StockDate.Date.AddDays(1).AddTicks(-1)
                                                                                    })
                                                                      .ToList()
                                                 })).UnwrapValue();

                // Pairs each open line with the answer at the same position in the reply. Zip
                // stops at the shorter of the two sequences, so any extra items on either side are
                // ignored.
                foreach (var (file, answer) in open.Zip(availability))
                {
                    // Stores a level only when the answer's code is Success and it carries a
                    // value. Any other answer leaves that line without a count.
                    if (answer.ResultCode == Core.Contract.Api.Response.Result.GetResultCode.Success && answer.GetValueOrDefault() is { } level)
                        stock[file.Id] = level.StockCount;
                }
            }

            // Which lines are already moving to another ou's draft, in batches of a hundred.
            HashSet<int> transfers = [];

            // Sends unbooked entry ids to the transfer service at most a hundred per call. For
            // example, 250 open lines make three calls of 100, 100 and 50, and a draft with no
            // open lines makes none.
            foreach (var batch in found.Where(it => !it.IsBooked).Select(it => it.Id).Chunk(100))
            {
                // The reply lists, for each entry id asked about, the transfer operation id, which
                // may be null.
                var moves = (await clients.Resolve<IStockTransferApiServiceAsyncClient>()
                                           .GetStockTransferOperationIdsByStockDraftEntriesAsync(new() { StockDraftEntryIds = batch })).UnwrapValue();

                // Only entries with a transfer operation id count as transfers. UnionWith skips an
                // id that is already in the set.
                transfers.UnionWith(moves.Where(it => it.TransferOperationId is not null).Select(it => it.StockDraftEntryId));
            }

            // The tuple is unpacked above under different names: the supplier dictionary becomes
            // suppliers and the stock dictionary becomes stockCounts.
            return (found, names, stock, transfers);
        });

        // Shows only unbooked entries, newest created first. A line without an appendix gets
        // number 0, and its identifier comes from the variant when there is one, otherwise from
        // the product. IsCountConfirmed is the inverse of CountWasNotConfirmed. Serial numbers
        // come only from instance drafts with a non-blank number, and a null instance list is
        // treated as empty.
        return found.Where(it => !it.IsBooked)
                    .OrderByDescending(it => it.CreatedAt)
                    .Select(it => new StockDraftLine(it.Id, it.Appendix?.AppendixNo ?? 0, it.Product.DisplayName,
                                                     it.ProductVariant?.DisplayName, it.ProductVariant?.Identifier ?? it.Product.Identifier,
                                                     it.ProductLocation?.DisplayName, it.Count, it.IsImmutable) { StockDate = it.StockDate, CostPrice = it.CostPrice, SalesPrice = it.SalesPrice, SalesPriceVatRate = it.SalesPriceVatRate, Supplier = it.SupplierActorId is { } id ? suppliers.GetValueOrDefault(id) : null, IsCountConfirmed = !it.CountWasNotConfirmed, StockCount = stockCounts.TryGetValue(it.Id, out var stock) ? stock : null, IsTransfer = transferLines.Contains(it.Id), SerialNumbers = (it.ProductInstanceDrafts ?? []).Where(draft => !string.IsNullOrWhiteSpace(draft.SerialNumber)).Select(draft => new DraftSerialNumber(draft.Id, draft.SerialNumber)).ToList() })
                    .ToList();
    }

    /// <summary>
    /// Asks Sapera to reject the transfer behind a line that already sits in another ou's draft as a move.
    /// <c>null</c> when Sapera rejected it, otherwise a reason.
    /// </summary>
    public async Task<string?> RejectTransferAsync(int lineId)
    {
        // The server answers with a result code only; the switch below turns that code into the
        // method's result.
        var result = await access.Session.CallAsync(async clients
            => (await clients.Resolve<IStockTransferApiServiceAsyncClient>()
                             .RejectStockTransferEntryForStockDraftEntryAsync(new()
                                                                              {
                                                                                  StockDraftEntryId = lineId
                                                                              })).UnwrapValue().Code);

        // Only Rejected counts as success and yields null. Every other known code maps to its own
        // localized reason, and a code not listed throws through ExhaustiveMatch.Failed instead of
        // returning.
        return result switch
        {
            RejectStockTransferEntryForStockDraftEntryResultCode.Rejected               => null,
            RejectStockTransferEntryForStockDraftEntryResultCode.AlreadyRejected       => Texts.L("Overførslen er allerede afvist."),
            RejectStockTransferEntryForStockDraftEntryResultCode.CannotLocateTransferOperation      => Texts.L("Overførslen bag linjen kan ikke findes."),
            RejectStockTransferEntryForStockDraftEntryResultCode.CannotLocateInstanceBySerialNumber
                                                                                       => Texts.L("Serienummervaren på linjen kan ikke findes."),
            RejectStockTransferEntryForStockDraftEntryResultCode.MoreThenOneMatchedTransferEntry => Texts.L("Mere end én overførselslinje passer til linjen."),

            _ => throw ExhaustiveMatch.Failed(result)
        };
    }

    /// <summary>Sets the serial number of one serial-numbered instance on a draft line.</summary>
    public async Task SetSerialNumberAsync(int instanceDraftId, string serialNumber)
    {
        // Sends a single model update for the instance draft; the caller gets nothing back except
        // completion.
        await access.Session.CallAsync(async clients
            => (await clients.Resolve<IStockProductInstanceDraftApiServiceAsyncClient>()
                             .UpdateStockProductInstanceDraftAsync(new()
                                                                   {
                                                                       EntityId = instanceDraftId,
                                                                       ModelUpdates =
                                                                       [
                                                                           new ChangeStockProductInstanceDraftModelUpdate()
                                                                           {
                                                                               // Trims the number before storing it and sets the
                                                                               // automatic-generation flag to false, so the number
                                                                               // is recorded as entered by hand.
                                                                               SerialNumber = serialNumber.Trim(),
                                                                               IsSerialNumberAutomaticallyGenerated = false
                                                                           }
                                                                       ]
                                                                   })).UnwrapValue());
    }

    /// <summary>
    /// Lays the goods in the basket as new lines of a new appendix in a draft: dated now, at the ou's default location
    /// and with the current prices and main supplier of each product. Returns the number of the new appendix.
    /// </summary>
    public async Task<int> AddAsync(int draftId, IReadOnlyList<StockDraftItem> items)
    {
        // Looks up the unit's default product location first, because every new line is placed
        // there whatever the basket item says.
        var location = await access.Session.CallAsync(async clients
            => (await clients.Resolve<IProductLocationApiServiceAsyncClient>()
                             .GetDefaultProductLocationOfStockOuAsync(new()
                                                                      {
                                                                          OrganizationalUnitId = access.OrganizationalUnitId
                                                                      })).UnwrapValue().UnwrapValue());

        // Loads product info once per distinct product id, so a basket with the same product on
        // three lines asks for it only once.
        var products = await access.Session.CallAsync(async clients
            => (await clients.Resolve<IProductApiServiceAsyncClient>()
                             .GetProductInfosAsync(new()
                                                   {
                                                       Ids                 = items.Select(it => it.ProductId).Distinct().ToList(),
                                                       OrganizationUnitId  = access.OrganizationalUnitId
                                                   })).UnwrapValue());

        // Indexes the product infos by id for the lookup done per line below. A product the server
        // did not return is simply absent from the dictionary.
        var products_ = products.ToDictionary(it => it.Id);

        // Read once, so every line of the new appendix gets the same local stock date.
        var now = time.GetLocalNow();

        // Creates the appendix and all its lines in one request. The appendix description is a
        // fixed prefix followed by the user name from the register access.
        var by = await access.Session.CallAsync(async clients
            => (await clients.Resolve<IStockDraftEntryApiServiceAsyncClient>()
                            .CreateStockAppendixWithDraftEntriesAsync(new()
                                                                      {
                                                                          StockAppendixSource = new()
                                                                          {
                                                                              StockDraftId = draftId,
                                                                              Description  = "Sapera Go: " + access.UserName
                                                                          },
                                                                          StockDraftEntrySources = items.Select(it =>
                                                                                                                {
                                                                                                                    // Null when the server returned no info for the
                                                                                                                    // product. In that case cost price, price type and
                                                                                                                    // supplier are sent as null, and the sales price is
                                                                                                                    // null unless the item carries one.
                                                                                                                    var product = products_.GetValueOrDefault(it.ProductId);

                                                                                                                    // A sales price on the basket item overrides the
                                                                                                                    // product's current one: an item with 12.50 sends
                                                                                                                    // 12.50, and an item with none sends the product
                                                                                                                    // price. Instance ids and serial numbers are sent
                                                                                                                    // only when their lists have entries, empty lists
                                                                                                                    // become null, and each serial number is trimmed.
                                                                                                                    return new CreateStockDraftEntrySource
                                                                                                                    {
                                                                                                                        ProductId            = it.ProductId,
                                                                                                                        VariantId            = it.VariantId,
                                                                                                                        Count                = it.Count,
                                                                                                                        ProductLocationId    = location.Id,
                                                                                                                        OrganizationalUnitId = access.OrganizationalUnitId,
                                                                                                                        StockDate            = now,
                                                                                                                        CostPrice            = product?.CostPrice,
                                                                                                                        SalesPrice           = it.SalesPrice ?? product?.SalesPrice,
                                                                                                                        SalesPriceTypeId     = product?.CurrentSalesPriceInfo?.Value?.CurrentOrdinalSalesPriceTypeId,
                                                                                                                        SupplierActorId      = product?.MainSupplier?.SupplierActorId,
                                                                                                                        InstanceIds          = it.InstanceIds is { Count: > 0 } ids ? ids.ToList() : null,
                                                                                                                        InstanceDraftSources = it.SerialNumbers is { Count: > 0 } serials
                                                                                                                                             ? serials.Select(serial => new StockProductInstanceDraftSource
                                                                                                                                                               {
                                                                                                                                                                   SerialNumber = serial.Trim()
                                                                                                                                                               }).ToList()
                                                                                                                                             : null
                                                                                                                    };
                                                                                                                }).ToList()
                                                                      })).UnwrapValue());

        // Runs only after the create call has returned, so an exception from any earlier step
        // leaves LastDraftId unchanged.
        LastDraftId = draftId;

        // The appendix number the server assigned, the same kind of number RemoveVoucherAsync
        // takes to remove an appendix.
        return by.StockAppendixCreateResult.AppendixNo;
    }

    /// <summary>Adds a product to the draft with its stock count.</summary>
    public async Task AddWithStockCountAsync(int draftId, int productId)
        => await access.Session.CallAsync(async clients
               => (await clients.Resolve<IStockDraftApiServiceAsyncClient>()
                                .AddProductsToStockDraftAsync(new()
                                                              {
                                                                  StockDraftId = draftId,
                                                                  Filter       = new() { Ids = new List<int> { productId } },
                                                                  UseStockCount = true
                                                              })).UnwrapValue());

    /// <summary>
    /// Adds the products to a deprecation draft, as available at the end of the given day, and waits for Sapera to
    /// finish. <c>null</c> when Sapera added the products to the draft, otherwise a reason.
    /// </summary>
    public async Task<string?> AddToDeprecationAsync(int draftId, IReadOnlyList<int> productIds, DateTimeOffset availableOn)
    {
        // Starting the work returns only a requisition id; the server adds the products in the
        // background. The availability date is moved to the last tick of the local day of
        // availableOn.
        var started = await access.Session.CallAsync(async clients
            => (await clients.Resolve<IStockDraftApiServiceAsyncClient>()
                             .AddProductsToDeprecationStockDraftAsync(new()
                                                                      {
                                                                          StockDraftId  = draftId,
                                                                          Filter        = new() { Ids = productIds.ToList() },
                                                                          AvailableOnDate = EndOfDay(availableOn)
                                                                      })).UnwrapValue());

        // Sets a deadline five minutes ahead on the injected clock.
        var until = time.GetUtcNow() + TimeSpan.FromMinutes(5);

        // The deadline is checked before each poll, so a Running answer just before it adds one
        // more two-second delay before the loop gives up.
        while (time.GetUtcNow() < until)
        {
            // Reads the current state of the requisition started above.
            var requisition = await access.Session.CallAsync(async clients
                => (await clients.Resolve<IStockDraftApiServiceAsyncClient>()
                                 .GetAddProductsToDeprecationDraftWorkerRequisitionAsync(new()
                                                                                         {
                                                                                             RequisitionId = started.RequisitionId
                                                                                         })).UnwrapValue().UnwrapValue());

            // Each known state either ends the method or waits; any other state throws.
            switch (requisition.State)
            {
                // The background work finished, and null tells the caller the products are in the
                // draft.
                case BackgroundWorkerRequisitionState.Completed: return null;

                case BackgroundWorkerRequisitionState.Failed:
                    // Places the server's error text into a localized message.
                    return Texts.LF("Sapera kunne ikke tilføje produkterne: {0}", requisition.Error);

                case BackgroundWorkerRequisitionState.Running:
                    // Waits two seconds between polls, which allows at most about 150 polls in
                    // five minutes.
                    await Task.Delay(TimeSpan.FromSeconds(2));
                    // Goes back to the deadline check.
                    continue;

                // An unlisted state throws instead of being treated as still running.
                default: throw ExhaustiveMatch.Failed(requisition.State);
            }
        }

        // Reached only when the deadline passed while the work was still running. The work may yet
        // finish, so the message asks the user to look again later rather than reporting a
        // failure.
        return Texts.L("Sapera tilføjer stadig produkterne. Se kladden igen om lidt.");
    }

    /// <summary>How many lines of a draft can be put on a label draft.</summary>
    public Task<int> LabelCandidatesAsync(int draftId)
        => access.Session.CallAsync(async clients
            => (await clients.Resolve<INotBookedStockDraftEntriesApiServiceAsyncClient>()
                             .GetLabelDraftEntryCandidatesCountAsync(new()
                                                                     {
                                                                         StockDraftId = draftId,
                                                                         Criteria     = AllEntries
                                                                     })).UnwrapValue());

    /// <summary>Adds the unbooked goods in a draft to a label draft.</summary>
    public Task AddToLabelDraftAsync(int draftId, int labelDraftId)
        => access.Session.CallAsync(async clients =>
        {
            (await clients.Resolve<INotBookedStockDraftEntriesApiServiceAsyncClient>()
                          .AddStockDraftEntriesToLabelDraftAsync(new()
                                                                 {
                                                                     StockDraftId = draftId,
                                                                     LabelDraftId = labelDraftId,
                                                                     Filter       = new()
                                                                 })).EnsureSuccess();

            // The lambda returns a value so the session call has a result type; the method exposes
            // it only as a plain Task.
            return true;
        });

    /// <summary>Removes every line from the draft.</summary>
    public Task ClearAsync(int draftId)
        => access.Session.CallAsync(async clients
            => (await clients.Resolve<IStockDraftApiServiceAsyncClient>()
                             .ClearStockDraftAsync(new()
                                                   {
                                                       StockDraftId = draftId
                                                   })).UnwrapValue());

    /// <summary>The reservations of the products in a draft, with the reserved count and comment.</summary>
    public async Task<IReadOnlyList<(string Name, decimal Count, string? Comment)>> ReservationsAsync(int draftId)
    {
        // Reads only the first page: offset 0, at most 100 reservations, limited to products that
        // appear in this draft.
        var all = await access.Session.CallAsync(async clients
            => (await clients.Resolve<IStockDraftEntryApiServiceAsyncClient>()
                             .GetReservationsPageAsync(new()
                                                       {
                                                           Offset = 0,
                                                           Count  = 100,
                                                           Filter = new()
                                                           {
                                                               OnlyProductsFromStockDraftId = draftId
                                                           }
                                                       })).UnwrapValue().Entries);

        // A reservation without product details is named after its product id, for example "#42".
        // The count is made positive with Math.Abs, and each tag in the description becomes a
        // space before trimming, so "<p>Hold</p>" becomes "Hold".
        return all.Select(it => (it.Product?.DisplayName ?? $"#{it.ProductId}", Math.Abs(it.Count), PlainText(it.Description))).ToList();
    }

    /// <summary>The text of an HTML fragment without its tags; <c>null</c> when there is none.</summary>
    private static string? PlainText(string? html) => string.IsNullOrWhiteSpace(html) ? null : Regex.Replace(html, "<[^>]+>", " ").Trim();

    /// <summary>Adds the reservations of the draft's products to the draft.</summary>
    public Task AddReservationsAsync(int draftId)
        => access.Session.CallAsync(async clients =>
        {
            (await clients.Resolve<IStockDraftEntryApiServiceAsyncClient>()
                          .AddReservationsToStockDraftAsync(new()
                                                            {
                                                                StockDraftId = draftId,
                                                                Filter       = new() { OnlyProductsFromStockDraftId = draftId }
                                                            })).EnsureSuccess();

            // The filter restricts the reservations to products already in this same draft. The
            // returned value only gives the session call a result type.
            return true;
        });

    /// <summary>Applies a deprecation of the given percent to the prices of the goods in a draft.</summary>
    public Task DeprecateAsync(int draftId, decimal percent)
        => access.Session.CallAsync(async clients =>
        {
            (await clients.Resolve<IStockDraftApiServiceAsyncClient>()
                          .ApplyDeprecateProductsPriceAsync(new()
                                                            {
                                                                StockDraftId = draftId,
                                                                Percent      = percent
                                                            })).EnsureSuccess();

            // The percent is passed through unchanged; the server applies it. The lambda returns
            // true only to give the call a result type.
            return true;
        });

    /// <summary>Moves the unbooked lines of a draft to another stock date.</summary>
    public Task ChangeStockDateAsync(int draftId, DateTimeOffset stockDate)
        => access.Session.CallAsync(async clients =>
        {
            (await clients.Resolve<INotBookedStockDraftEntriesApiServiceAsyncClient>()
                          .ChangeStockDraftEntriesStockDateAsync(new()
                                                                 {
                                                                     StockDraftId = draftId,
                                                                     StockDate    = stockDate,
                                                                     Filter       = new()
                                                                 })).EnsureSuccess();

            // Passes an empty filter, so the call covers every unbooked line of the draft. The
            // lambda returns true only to give the call a result type.
            return true;
        });

    /// <summary>Moves the given unbooked lines of a draft to another draft.</summary>
    public Task MoveAsync(int draftId, int destinationDraftId, IReadOnlyList<int> lineIds)
        => access.Session.CallAsync(async clients =>
        {
            (await clients.Resolve<INotBookedStockDraftEntriesApiServiceAsyncClient>()
                          .MoveStockDraftEntriesToDraftAsync(new()
                                                             {
                                                                 StockDraftId                                             = draftId,
                                                                 DestinationStockDraftId                                  = destinationDraftId,
                                                                 Filter                                                   = new(),
                                                                 DraftEntryIds                                            = new EntryIds
                                                                 {
                                                                     Kind             = EntryIdsKind.Include,
                                                                     IncludeEntryIds  = lineIds.ToOptional()
                                                                 }
                                                             })).EnsureSuccess();

            // Includes only the listed entry ids; the empty filter adds no further restriction.
            // The lambda returns true only to give the call a result type.
            return true;
        });

    /// <summary>The product locations of this ou, the default one first, then by name.</summary>
    public async Task<IReadOnlyList<(int Id, string Name)>> LocationsAsync()
    {
        // Asks for the locations of this unit only.
        var found = (await access.Session.CallAsync(async clients
            => (await clients.Resolve<IProductLocationApiServiceAsyncClient>()
                             .GetProductLocationsByOrganizationalUnitIdsAsync(new()
                                                                              {
                                                                                  OrganizationalUnitIds = new List<int> { access.OrganizationalUnitId }
                                                                              })).UnwrapValue()));

        // Sorting descending on IsDefault puts true before false, so the default location comes
        // first and the rest follow alphabetically, ignoring case.
        return found.OrderByDescending(it => it.IsDefault).ThenBy(it => it.DisplayName, StringComparer.CurrentCultureIgnoreCase)
                    .Select(it => (it.Id, it.DisplayName))
                    .ToList();
    }

    /// <summary>Sets the location of the goods in a draft to one place.</summary>
    public Task AddLocationToProductsAsync(int draftId, int locationId)
        => access.Session.CallAsync(async clients =>
        {
            (await clients.Resolve<IStockDraftApiServiceAsyncClient>()
                          .AddLocationToProductsAsync(new()
                                                      {
                                                          StockDraftId      = draftId,
                                                          ProductLocationId = locationId,
                                                          Filter            = new()
                                                      })).EnsureSuccess();

            // Passes an empty filter, so the location is set on the draft's lines without any
            // further restriction. The returned value only gives the call a result type.
            return true;
        });

    /// <summary>Removes an appendix and its lines from a draft.</summary>
    public Task RemoveVoucherAsync(int draftId, int appendixNo)
        => access.Session.CallAsync(async clients
            => (await clients.Resolve<IStockDraftApiServiceAsyncClient>()
                             .RemoveAppendixFromStockDraftAsync(new()
                                                                {
                                                                    StockDraftId = draftId,
                                                                    AppendixNo  = appendixNo
                                                                })).UnwrapValue());

    /// <summary>Merges the lines (vouchers) of a draft.</summary>
    public Task MergeAsync(int draftId)
        => access.Session.CallAsync(async clients
            => (await clients.Resolve<IStockDraftApiServiceAsyncClient>()
                             .MergeStockDraftAsync(new()
                                                   {
                                                       StockDraftId = draftId
                                                   })).UnwrapValue());

    /// <summary>
    /// Marks lines of a draft as counted, or as not counted. <c>lineId</c> marks one line of it, otherwise every
    /// unbooked line is marked.
    /// </summary>
    public Task ConfirmCountsAsync(int draftId, int? lineId = null, bool confirmed = true)
    {
        // An empty filter; which lines are affected is decided by ids below.
        var filter = new DraftEntryFilter();
        // With a line id, only that entry is included. Without one, ids stays null and the call
        // covers every unbooked line of the draft.
        Optional<EntryIds>? ids = lineId is { } id ? new EntryIds { Kind = EntryIdsKind.Include, IncludeEntryIds = new[] { id } } : null;

        // The filter and ids are built once, outside the session call, and used by whichever of
        // the two calls runs.
        return access.Session.CallAsync(async clients =>
        {
            // Both marking calls go through the unbooked-entries client, so only unbooked lines
            // are touched.
            var stockDrafts = clients.Resolve<INotBookedStockDraftEntriesApiServiceAsyncClient>();

            // confirmed chooses between the confirm and the unconfirm call; the two requests are
            // otherwise identical.
            if (confirmed)
                (await stockDrafts.MarkStockDraftEntriesCountConfirmedAsync(new()
                                                                            {
                                                                                StockDraftId  = draftId,
                                                                                Filter        = filter,
                                                                                DraftEntryIds = ids
                                                                            })).EnsureSuccess();
            else
                (await stockDrafts.MarkStockDraftEntriesCountUnconfirmedAsync(new()
                                                                              {
                                                                                  StockDraftId  = draftId,
                                                                                  Filter        = filter,
                                                                                  DraftEntryIds = ids
                                                                              })).EnsureSuccess();

            // Returns a value only so the session call has a result type.
            return true;
        });
    }

    /// <summary>Sets the count a line in a draft is entered with: what was counted, or what arrived.</summary>
    public Task SetCountAsync(int lineId, decimal count)
        => access.Session.CallAsync(async clients
            => (await clients.Resolve<IStockDraftEntryApiServiceAsyncClient>()
                             .UpdateStockDraftEntryAsync(new()
                                                         {
                                                             EntityId     = lineId,
                                                             ModelUpdates =
                                                             [
                                                                 new ChangeStockDraftEntityModelUpdate()
                                                                 {
                                                                     // Only the count is part of this update; other
                                                                     // fields of the entry are not sent.
                                                                     Count = count
                                                                 }
                                                             ]
                                                         })).UnwrapValue());

    /// <summary>
    /// The warnings Sapera has for the appendices of a draft before it is booked: lines with a cost price or sales
    /// price of zero.
    /// </summary>
    public async Task<IReadOnlyList<string>> BookingWarningsAsync(int draftId)
    {
        // Validates every line of the draft through AllEntries and keeps the per-appendix results.
        var validated = await access.Session.CallAsync(async clients
            => (await clients.Resolve<IStockDraftApiServiceAsyncClient>()
                             .ValidateStockDraftEntriesAsync(new()
                                                             {
                                                                 StockDraftId = draftId,
                                                                 Criteria     = AllEntries
                                                             })).UnwrapValue().AppendixValidationResults);

        // Skips appendices without warnings; each appendix with warnings yields exactly one
        // message.
        return validated.Where(it => it.HasWarnings)
                        .Select(it =>
                        {
                            // Both flags set gives the combined text, and only the cost flag gives
                            // the cost text. Every other appendix with warnings gets the
                            // sales-price text, including one flagged only for sales price. For
                            // appendix 3 with both flags, the message names appendix 3 with cost
                            // and sales price 0.
                            var problems = it.HasEntriesWithZeroCostPrice && it.HasEntriesWithZeroSalesPrice ? Texts.LF("Bilag {0}: kostpris og salgspris 0", it.AppendixNo)
                                         : it.HasEntriesWithZeroCostPrice                                    ? Texts.LF("Bilag {0}: kostpris 0",    it.AppendixNo)
                                                                                                             : Texts.LF("Bilag {0}: salgspris 0",    it.AppendixNo);

                            // Only these three texts can be produced; no other kind of warning is
                            // described.
                            return problems;
                        })
                        .ToList();
    }

    /// <summary>How many unbooked lines in the draft have settlements on a later date.</summary>
    public Task<int> LaterCountsAsync(int draftId)
        => access.Session.CallAsync(async clients
            => (await clients.Resolve<INotBookedStockDraftEntriesApiServiceAsyncClient>()
                             .GetStockDraftEntriesWithFutureSettlementsCountAsync(new()
                                                                                  {
                                                                                      StockDraftId = draftId,
                                                                                      Criteria     = AllEntries
                                                                                  })).UnwrapValue());

    /// <summary>
    /// Books a draft and waits for Sapera to finish. <c>null</c> when it was booked, otherwise what Sapera could not
    /// do, or that it is still working on it.
    /// </summary>
    public async Task<string?> BookAsync(int draftId, bool deleteLaterCounts = false)
    {
        // Starts booking every line. When later counts are to be deleted the flag is sent as true;
        // otherwise it is left null rather than set to false.
        var started = await access.Session.CallAsync(async clients
            => (await clients.Resolve<IStockDraftApiServiceAsyncClient>()
                             .BookStockDraftEntriesAsync(new()
                                                         {
                                                             StockDraftId                 = draftId,
                                                             Criteria                     = AllEntries,
                                                             DeleteFutureSettlementEntries = deleteLaterCounts ? true : null
                                                         })).UnwrapValue());

        // The start answer decides whether there is anything to wait for; only Started goes on to
        // polling.
        switch (started.Code)
        {
            // The server refused the draft at validation, so nothing was booked and no requisition
            // is followed.
            case BookStockDraftEntriesResultCode.ValidationFailed: return Texts.L("Sapera godkendte ikke kladden. Ret linjerne og prøv igen.");

            // A booking of this draft is already pending; the method returns a message at once
            // instead of waiting for that booking.
            case BookStockDraftEntriesResultCode.PendingRequisitionExists: return Texts.L("Kladden er ved at blive bogført. Vent lidt og se den igen.");

            // The loop below ends only through a return, so this case never falls through to the
            // default.
            case BookStockDraftEntriesResultCode.Started:
                // Sapera books it in the background: this waits for it to finish, for up to three minutes.
                var until  = time.GetUtcNow() + TimeSpan.FromMinutes(3);
                // The requisition of the booking, or the pending one when there is none.
                int? requisition = started.RequisitionId ?? started.PendingRequisitionId;

                // Each pass reads the state and then either returns on a final state or sleeps two
                // seconds while it is in progress.
                while (true)
                {
                    // With a requisition id, the current state is fetched from the server. With
                    // neither id, the state from the start answer is reused on every pass, so that
                    // case ends only on a final state or at the deadline.
                    var state = requisition is { } id
                              ? await access.Session.CallAsync(async clients
                                    => (await clients.Resolve<IStockDraftApiServiceAsyncClient>()
                                                     .GetStockBookingOperationStateAsync(new() { Id = id })).UnwrapValue().UnwrapValue())
                              : started.State;

                    // A Success state can still carry a result code other than Ok, and that is
                    // reported as a failure before the switch would treat Success as done. The
                    // message uses the tag-free error text, or the code's name when that text is
                    // empty.
                    if (state.State == StockBookingRequisitionStateKind.Success && state.ResultCode is not (null or StockBookingOperationResultCode.Ok))
                        return Texts.LF("Sapera kunne ikke bogføre kladden: {0}", PlainText(state.HtmlErrorMessage) ?? state.ResultCode.ToString());

                    // Dispatches on the requisition state once the result-code check above has
                    // passed.
                    switch (state.State)
                    {
                        // Success with a null or Ok result code means the draft is booked.
                        case StockBookingRequisitionStateKind.Success: return null;

                        // Failed and Obsolete are both reported as failures.
                        case StockBookingRequisitionStateKind.Failed or StockBookingRequisitionStateKind.Obsolete:
                            // Adds the appendix number when the server names one. The text falls
                            // back from the tag-free error message to the result code, and then to
                            // the state name.
                            return Texts.LF("Sapera kunne ikke bogføre kladden{0}: {1}", state.FaultedAppendixNo is { } faulted ? Texts.LF(" (bilag {0})", faulted) : "", PlainText(state.HtmlErrorMessage) ?? state.ResultCode?.ToString() ?? state.State.ToString());

                        // Still in progress: either give up at the deadline or wait and poll
                        // again.
                        case StockBookingRequisitionStateKind.InProgress:
                            // The deadline is checked only here, after a poll, so the state is
                            // always read at least once before the method gives up.
                            if (time.GetUtcNow() > until) return Texts.L("Sapera bogfører stadig kladden. Se den igen om lidt.");

                            // Waits two seconds before the next poll.
                            await Task.Delay(TimeSpan.FromSeconds(2));

                            // break leaves only the switch, so the while loop polls again.
                            break;

                        // An unlisted state throws instead of being treated as in progress.
                        default: throw ExhaustiveMatch.Failed(state.State);
                    }
                }

            // Any start code other than the three handled above throws.
            default: throw ExhaustiveMatch.Failed(started.Code);
        }
    }

    /// <summary>
    /// The date of the first conflict, or of the complete conflict, among the products not counted on a draft, and
    /// how many products there are to reset on that date.
    /// </summary>
    public async Task<(DateTimeOffset FirstSettlementDate, int Count)> NotCountedAsync(int draftId, bool complete)
        => await access.Session.CallAsync(async clients =>
                                       {
                                           // Resolves one client and uses it for both calls below.
                                           var stockDraftEntries = clients.Resolve<IStockDraftEntryApiServiceAsyncClient>();

                                           // First asks for the reset date, of the complete or the
                                           // partial kind depending on complete.
                                           var date = (await stockDraftEntries.GetProductsToResetDateAsync(new()
                                                                                                           {
                                                                                                               StockDraftId = draftId,
                                                                                                               DateKind = complete ? ProductsToResetDateKind.Complete : ProductsToResetDateKind.Partly
                                                                                                           })).UnwrapValue();

                                           // Then reads a page of just one entry with the overall
                                           // count requested, bounded to that date's local day
                                           // from midnight to its last tick. The entries
                                           // themselves are used only as a fallback count.
                                           var count = (await stockDraftEntries.GetProductsToResetPageAsync(new()
                                                                                                            {
                                                                                                                StockDraftId           = draftId,
                                                                                                                Offset                 = 0,
                                                                                                                Count                  = 1,
                                                                                                                IncludeOverallEntryCount = true,
                                                                                                                FirstSettlementDate    = StartOfDay(date),
                                                                                                                ResetOnDate            = EndOfDay(date)
                                                                                                            })).UnwrapValue();

                                           // Uses the overall count when the server returns one;
                                           // otherwise it falls back to the page's entry count,
                                           // which is at most one here.
                                           return (date, count.OverallEntryCount ?? count.Entries.Count);
                                       });

    /// <summary>
    /// Resets the products not counted on a draft on the given date and waits for Sapera to finish. A reset that is
    /// already running comes back as Sapera's answer. <c>null</c> if Sapera did it, otherwise a reason.
    /// </summary>
    public async Task<string?> ResetNotCountedAsync(int draftId, DateTimeOffset date)
    {
        // Starts the reset for the local day of date: for a date at 15:00 local time the window
        // runs from 00:00 to 23:59:59.9999999 of that day, at the local offset. The exclusion list
        // is empty, so no rows are held back.
        var started = await access.Session.CallAsync(async clients
            => (await clients.Resolve<IStockDraftEntryApiServiceAsyncClient>()
                             .ResetNotCountedProductsAsync(new()
                                                           {
                                                               StockDraftId         = draftId,
                                                               FirstSettlementDate = StartOfDay(date),
                                                               ResetOnDate          = EndOfDay(date),
                                                               Filter               = new()
                                                               {
                                                                   ExcludeRows = new() { Value = new List<ResetRow>() }
                                                               }
                                                           })).UnwrapValue());

        // A reset already running for this draft ends the call at once with a message; that reset
        // is not polled.
        if (started.ResultKind is ResetNotCountedResultKind.AlreadyRunning) return Texts.L("Nulstilling af ikke optalte produkter er allerede i gang for denne kladde");
        // Without a requisition id there is no background work to follow, so the start is taken as
        // done and null is returned.
        if (started.RequisitionId?.Value is not { } requisition) return null;

        // Sets a deadline five minutes ahead on the injected clock.
        var until = time.GetUtcNow() + TimeSpan.FromMinutes(5);

        // The deadline is checked before each poll, so polling stops on the first pass after five
        // minutes.
        while (time.GetUtcNow() < until)
        {
            // Reads the state of the reset requisition started above.
            var work = await access.Session.CallAsync(async clients
                => (await clients.Resolve<IStockDraftEntryApiServiceAsyncClient>()
                                 .GetResetNotCountedRequisitionAsync(new()
                                                                     {
                                                                         RequisitionId = requisition
                                                                     })).UnwrapValue().UnwrapValue());

            // Each known state either ends the method or waits; any other state throws.
            switch (work.State)
            {
                // The reset finished, and null reports success.
                case BackgroundWorkerRequisitionState.Completed: return null;

                // Places the server's error text into a localized failure message.
                case BackgroundWorkerRequisitionState.Failed: return Texts.LF("Sapera kunne ikke nulstille: {0}", work.Error);

                case BackgroundWorkerRequisitionState.Running:
                    // Waits two seconds between polls.
                    await Task.Delay(TimeSpan.FromSeconds(2));

                    // Goes back to the deadline check.
                    continue;

                // An unlisted state throws instead of being treated as running.
                default: throw ExhaustiveMatch.Failed(work.State);
            }
        }

        // The deadline passed while the reset was still running, so the message asks the user to
        // look again rather than reporting a failure.
        return Texts.L("Sapera nulstiller stadig. Se kladden igen om lidt.");
    }

    /// <summary>The start of the local day of a date: midnight.</summary>
    private static DateTimeOffset StartOfDay(DateTimeOffset date) => new(date.ToLocalTime().Date, date.ToLocalTime().Offset);

    /// <summary>The end of the local day of a date: its last tick.</summary>
    private static DateTimeOffset EndOfDay(DateTimeOffset date) => StartOfDay(date).AddDays(1).AddTicks(-1);

    /// <summary>Criteria that match every line of a draft.</summary>
    private static AppendixOrFilter AllEntries => new() { Filter = new FilterCriteria { Filter = new DraftEntryFilter() } };

    /// <summary>The stock entries of this ou settled from the given date that can still be reverted, newest first.</summary>
    public async Task<IReadOnlyList<RevertibleCount>> RevertibleAsync(DateTimeOffset from)
    {
        // Reads only the first page, up to 100 entries of this unit, starting from midnight of the
        // local day of from.
        var found = await access.Session.CallAsync(async clients
            => (await clients.Resolve<IRevertSettlementApiServiceAsyncClient>()
                             .GetRevertibleStockEntriesPageAsync(new()
                                                                 {
                                                                     Offset               = 0,
                                                                     Count                = 100,
                                                                     FromDate             = StartOfDay(from),
                                                                     OrganizationalUnitId = access.OrganizationalUnitId
                                                                 })).UnwrapValue().Entries);

        // Sorted newest first on the client side; a missing draft or product name becomes an empty
        // string.
        return found.OrderByDescending(it => it.StockDate)
                    .Select(it => new RevertibleCount(it.DraftDisplayName ?? "", it.StockDate, it.Identifier, it.DisplayName ?? "", it.VariantDisplayName, it.SerialNumber, it.Count))
                    .ToList();
    }

    /// <summary>Reverts what was settled in a draft in this ou from the given date on.</summary>
    public Task RevertAsync(int draftId, DateTimeOffset from)
        => access.Session.CallAsync(async clients =>
        {
            (await clients.Resolve<IRevertSettlementApiServiceAsyncClient>()
                          .RevertStockDraftEntriesAsync(new()
                                                        {
                                                            StockDraftId         = draftId,
                                                            OrganizationalUnitId = access.OrganizationalUnitId,
                                                            FromDate             = StartOfDay(from)
                                                        })).EnsureSuccess();

            // The revert starts at midnight of the local day of from. The lambda returns true only
            // to give the call a result type.
            return true;
        });

    /// <summary>How many lines of a draft a reset of the cost prices would touch.</summary>
    public Task<int> CostPriceLinesAsync(int draftId)
        => access.Session.CallAsync(async clients
            => (await clients.Resolve<IStockDraftApiServiceAsyncClient>()
                             .GetResetStockCostPricesEntriesCountAsync(new()
                                                                       {
                                                                           StockDraftId = draftId,
                                                                           Filter       = new()
                                                                       })).UnwrapValue());

    /// <summary>
    /// Resets the prices of the goods lines in an entry draft using the chosen method, then waits until the work is done.
    /// Null when completed, otherwise the reason Sapera could not.
    /// </summary>
    public async Task<string?> ResetCostPricesAsync(int draftId, CostPriceReset kind)
    {
        // The kind picks one of four server operations that take the same request shape. Each
        // returns a requisition id, which is all that is kept. A kind not listed throws without
        // calling the server.
        var started = await access.Session.CallAsync(async clients
            => (kind switch
                {
                    CostPriceReset.Default           => await clients.Resolve<IStockDraftApiServiceAsyncClient>()
                                                                     .ResetStockCostPricesToDefaultAsync(new()
                                                                                                         {
                                                                                                             StockDraftId = draftId,
                                                                                                             Filter       = new()
                                                                                                         }),
                    CostPriceReset.Average           => await clients.Resolve<IStockDraftApiServiceAsyncClient>()
                                                                     .ResetStockCostPricesToAverageAsync(new()
                                                                                                         {
                                                                                                             StockDraftId = draftId,
                                                                                                             Filter       = new()
                                                                                                         }),
                    CostPriceReset.AvailabilityAverage => await clients.Resolve<IStockDraftApiServiceAsyncClient>()
                                                                       .ResetStockCostPricesToAverageAvailabilityAsync(new()
                                                                                                                       {
                                                                                                                           StockDraftId = draftId,
                                                                                                                           Filter       = new()
                                                                                                                       }),
                    CostPriceReset.LatestPurchase    => await clients.Resolve<IStockDraftApiServiceAsyncClient>()
                                                                     .ResetStockCostPricesToLatestPurchaseAsync(new()
                                                                                                                {
                                                                                                                    StockDraftId = draftId,
                                                                                                                    Filter       = new()
                                                                                                                }),

                    _ => throw ExhaustiveMatch.Failed(kind)
                }).UnwrapValue().RequisitionId);

        // The requisition id polled below.
        var requisition = started;
        // Sets a deadline five minutes ahead on the injected clock.
        var until       = time.GetUtcNow() + TimeSpan.FromMinutes(5);

        // The deadline is checked before each poll, so a Running answer near the end adds one more
        // delay before the loop gives up.
        while (time.GetUtcNow() < until)
        {
            // Reads the state of the cost-price requisition.
            var work = await access.Session.CallAsync(async clients
                => (await clients.Resolve<IStockDraftApiServiceAsyncClient>()
                                 .GetResetCostPriceRequisitionAsync(new()
                                                                    {
                                                                        RequisitionId = requisition
                                                                    })).UnwrapValue().UnwrapValue());

            // Each known state either ends the method or waits; any other state throws.
            switch (work.State)
            {
                // The prices were reset, and null reports success.
                case BackgroundWorkerRequisitionState.Completed: return null;

                // Places the server's error text into a localized failure message.
                case BackgroundWorkerRequisitionState.Failed: return Texts.LF("Sapera kunne ikke rette kostpriserne: {0}", work.Error);

                case BackgroundWorkerRequisitionState.Running:
                    // Waits two seconds between polls, which allows at most about 150 polls in
                    // five minutes.
                    await Task.Delay(TimeSpan.FromSeconds(2));

                    // Goes back to the deadline check.
                    continue;

                // An unlisted state throws instead of being treated as running.
                default: throw ExhaustiveMatch.Failed(work.State);
            }
        }

        // The deadline passed while the work was still running, so the message asks the user to
        // look at the draft again later.
        return Texts.L("Sapera retter stadig kostpriserne. Se kladden igen om lidt.");
    }

    /// <summary>Removes one line from its draft.</summary>
    public Task RemoveAsync(int lineId)
        => access.Session.CallAsync(async clients
            => (await clients.Resolve<IStockDraftEntryApiServiceAsyncClient>()
                             .RemoveStockDraftEntriesAsync(new()
                                                           {
                                                               StockDraftEntryIds = [lineId]
                                                           })).UnwrapValue());
}
