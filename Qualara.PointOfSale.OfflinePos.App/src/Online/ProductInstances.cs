using System.Linq;
using System.Net;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.BulkOperations.Models;
using Qualara.Core.Contract.Extensions;
using Qualara.Dmr.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Media.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// The product instances of the signed-in system, maintained over the wire: list, create, read, save, delete
/// and the lookups the edit form offers — all on the employee's own session, so the permissions the system
/// works with apply.
/// </summary>
public sealed class ProductInstances(RegisterAccess access, SnapshotCatalog catalog, Suppliers suppliers)
{
    /// <summary>
    /// Public, so callers can show the cap. At 100 per page it comes to three pages.
    /// </summary>
    public const int MaxListed = 300;
    private const int PageSize = 100;
    private const ProductInstancePageEntryProperties ListExtras = (ProductInstancePageEntryProperties)25;

    private readonly RegisterAccess access = access;
    private readonly SnapshotCatalog catalog = catalog;
    private readonly Suppliers suppliers = suppliers;

    /// <summary>Sends an e-mail or a text to the serial numbered items in the list, through Sapera. Returns how many went out.</summary>
    /// <remarks>
    ///     Sapera takes up to 1000 instances at a time. For an e-mail the attachments are uploaded first, as
    ///     media items on the employee's own session, and then carried on the message.
    /// </remarks>
    public async Task<(int Sent, int Failed, string? Note)> SendMessageAsync(
        IReadOnlyList<int> instanceIds, bool email, string? subject, string message,
        SendProductInstanceMessageRecipientPreferenceKind recipient, IReadOnlyList<MessageAttachment> attachments)
    {
        var batch = await this.access.Session.CallAsync(async Task<SendProductInstancesMessageResult> (clients) =>
        {
            var mediaItemIds = new List<int>();
            if (email)
            {
                // Attachments are uploaded only for e-mail; for a text they are ignored. The
                // uploads happen before the message is sent, so their media item ids can be
                // carried on it.
                foreach (var attachment in attachments)
                {
                    await using var content = new MemoryStream(attachment.Content);
                    var uploaded = await clients.Resolve<IMediaItemApiServiceAsyncClient>()
                        .CreateMediaItemAndUploadAsync(new CreateMediaItemAndUploadCommand
                        {
                            FileName = attachment.FileName,
                            MediaItemName = Path.GetFileNameWithoutExtension(attachment.FileName),
                            MediaType = string.IsNullOrWhiteSpace(attachment.ContentType)
                                ? "application/octet-stream"
                                : attachment.ContentType,
                            FileRepresentation = content,
                        });
                    mediaItemIds.Add(uploaded.UnwrapValue());
                }
            }

            var result = await clients.Resolve<IProductInstanceCommunicationApiServiceAsyncClient>()
                .SendProductInstancesMessageAsync(new SendProductInstancesMessageCommand
                {
                    MessageKind = email
                        ? SendProductInstanceMessageKind.Email
                        : SendProductInstanceMessageKind.Sms,
                    Message = email
                        ? $"<p>{WebUtility.HtmlEncode(message).Replace("\n", "<br>")}</p>"
                        : message,
                    EmailSubject = email ? subject : null,
                    Filter = new ProductInstanceFilter
                    {
                        ProductInstanceIds = instanceIds.ToList(),
                    },
                    RecipientPreferenceKind = recipient,
                    AttachmentsMediaItemIds = mediaItemIds.Count == 0 ? null : mediaItemIds,
                });
            return result.UnwrapValue();
        });

        // This result comes back before anything is queued. The 1000 in the note is the batch
        // limit shown to the clerk, not a value read from Sapera.
        if (batch.Kind == SendProductInstancesMessageResultKind.InstancesLimitReached)
        {
            return (0, 0, Texts.LF("Sapera sender til højst {0} serienummervarer ad gangen.", 1000));
        }
        // Without a batch id there is nothing to poll, so nothing is reported as sent.
        if (batch.BatchId is not { } batchId) return (0, 0, Texts.L("Sapera satte ikke beskeden i kø."));

        // The batch is polled once a second for up to two minutes; what is still pending then goes on in the
        // background, and the caller is told they are not all out yet.
        var until = DateTime.UtcNow + TimeSpan.FromMinutes(2);
        // The deadline is checked only after a poll, so there is always at least one status check.
        // At one poll a second, two minutes comes to about 120 checks before giving up.
        while (true)
        {
            var progress = await this.access.Session.CallAsync(async Task<CheckSendProductInstanceMessageRequisitionsResult> (clients) =>
            {
                var progressResult = await clients.Resolve<IProductInstanceCommunicationApiServiceAsyncClient>()
                    .CheckSendProductInstanceMessageRequisitionsAsync(
                        new CheckSendProductInstanceMessageRequisitionsRequest
                        {
                            BatchId = batchId,
                        });
                return progressResult.UnwrapValue();
            });

            // PendingCount of 0 is the only sign that the batch is done. The counts returned are
            // Sapera's processed and failed totals at that moment.
            if (progress.PendingCount == 0)
            {
                return (progress.ProcessedCount, progress.FailedCount, null);
            }

            if (DateTime.UtcNow > until)
            {
                return (progress.ProcessedCount, progress.FailedCount,
                    Texts.L("Sapera sender stadig. Resten sendes i baggrunden."));
            }

            await Task.Delay(TimeSpan.FromSeconds(1));
        }
    }

    /// <summary>Whether the signed-in user is an administrator of their company — what the bulk operations need.</summary>
    /// <remarks>Without a user there is none, so asking need not reach Sapera at all.</remarks>
    public async Task<bool> IsAdministratorAsync()
    {
        // The && short-circuits, so without a user id the call to Sapera is never made.
        return this.access.UserId is { } userId
            && await this.access.Session.CallAsync(clients => Administrators.IsMemberAsync(clients, userId));
    }

    /// <summary>
    /// Has Sapera recalculate the cost prices of the serial-numbered stock items with a cost entry since the date,
    /// and returns how many requisitions it made — none when the adjustment did not succeed.
    /// </summary>
    /// <remarks>
    /// The adjustment is an immediate change to the warehouse's inventory entries, not something to do as a side
    /// effect of opening the page.
    /// </remarks>
    public async Task<int> AdjustCostPricesAsync(DateTime since)
    {
        // A result code other than Success gives 0 even when some requisitions are listed. A
        // Success with no list also gives 0.
        return await this.access.Session.CallAsync(async (clients) =>
        {
            var result = await clients.Resolve<IStockAdjustmentsApiServiceAsyncClient>()
                .AdjustStockItemsCostPricesAsync(
                    new AdjustStockItemsCostPricesCommand
                    {
                        SinceDate = new DateTimeOffset(since.Date),
                        OnlyWithInstances = true,
                    });

            var done = result.UnwrapValue();
            return done.Code == AdjustStockItemCostPricesResultCode.Requested
                ? done.RequisitionIds?.Count ?? 0
                : 0;
        });
    }

    /// <summary>Have Sapera recalculate the instances' communication workflow messages.</summary>
    /// <remarks>
    /// The recalculation is a bulk operation on Sapera's hands: the app only asks for it, polls its status for up
    /// to two minutes and reports what was processed by then.
    /// </remarks>
    public async Task<(int Processed, int Failed, string? Note)> RecalculateMessagesAsync(IReadOnlyList<int> instanceIds)
    {
        var started = await this.access.Session.CallAsync(async Task<CreateBulkOperationResult> (clients) =>
        {
            var result = await clients.Resolve<IProductInstanceApiServiceAsyncClient>()
                .CreateRecalculateCommunicationWorkflowMessagesOperationAsync(
                    new CreateRecalculateCommunicationWorkflowMessagesOperationCommand
                    {
                        Filter = new BulkOperationFilter<ProductInstanceFilter>
                        {
                            Kind = BulkOperationFilterKind.Selected,
                            EntityIds = instanceIds.ToList(),
                        },
                        ExpectedCount = instanceIds.Count,
                    });
            return result.UnwrapValue();
        });

        // A result that does not succeed, or succeeds without an operation id, ends the call at
        // once with the result code in the note.
        if (started is not { IsSuccess: true, OperationId: { } operation })
        {
            return (0, 0, Texts.LF("Sapera startede ikke genberegningen ({0}).", started.ResultCode));
        }

        var until = DateTime.UtcNow + TimeSpan.FromMinutes(2);
        while (true)
        {
            var status = await this.access.Session.CallAsync(async Task<BulkOperationStatus?> (clients) =>
            {
                var result = await clients.Resolve<IProductInstanceApiServiceAsyncClient>()
                    .GetProductInstanceBulkOperationStatusAsync(
                        new GetProductInstanceBulkOperationStatusRequest
                        {
                            OperationId = operation,
                        });
                return result.UnwrapValue().GetValueOrDefault();
            });

            // A missing status neither ends the loop nor counts as progress. Polling continues
            // until the deadline, and the counts then fall back to 0.
            if (status?.State is BulkOperationState.Completed or BulkOperationState.Cancelled)
            {
                return (status.ProcessedCount, status.FailedCount, null);
            }

            if (DateTime.UtcNow > until)
            {
                // After the deadline the counts are whatever the last poll saw; the rest carries
                // on at Sapera.
                return (status?.ProcessedCount ?? 0, status?.FailedCount ?? 0,
                    Texts.L("Sapera genberegner stadig. Resten klares i baggrunden."));
            }

            await Task.Delay(TimeSpan.FromSeconds(1));
        }
    }

    /// <summary>Whether Sapera accepts a purchase of a product instance the company already sold once.</summary>
    /// <remarks>
    /// Allowed when the setting has no value. Checked before showing the window, to put the rule in the clerk's
    /// face rather than as a rejection at saving time.
    /// </remarks>
    public async Task<bool> BuyBackAllowedAsync()
    {
        return await this.access.Session.CallAsync(async (clients) =>
        {
            var settings = await clients.Resolve<ISettingsApiServiceAsyncClient>()
                .GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
                {
                    CategorySystemName = "FinancialRoot",
                    SettingSystemNames = ["IsPurchasingProductInstanceWithUsedVatSupported"],
                    LevelId = new LevelId { Id = this.access.OrganizationalUnitId, TypeSystemName = "OrganizationalUnit" },
                });
            // Only the first value is read. Both a missing setting and a null value count as
            // allowed.
            return settings.UnwrapValue().FirstOrDefault()?.BoolValue ?? true;
        });
    }

    /// <summary>Serial-numbered items of the product (or variant) that are not available in stock and whose serial number matches the search — with the same details the lists show.</summary>
    /// <remarks>Used when a clerk wants to buy one back but did not start from the item's card; at most 50 are returned.</remarks>
    public async Task<IReadOnlyList<InstanceListItem>> BuyBackCandidatesAsync(int productId, int? variantId,
        string? search)
    {
        var page = await this.access.Session.CallAsync(async (clients) =>
        {
            var result = await clients.Resolve<IProductInstanceApiServiceAsyncClient>()
                .GetProductInstancePageAsync(
                    new GetProductInstancePageRequest
                    {
                        Offset = 0,
                        Count = PageSize,
                        ProductIds = new List<int> { productId },
                        ProductVariantIds = variantId is { } id ? new List<int> { id } : null,
                        SerialNumberPattern = string.IsNullOrWhiteSpace(search) ? null : search.Trim(),
                        PropertiesToLoad = ProductInstancePageProperties.Default,
                        PageEntryPropertiesToLoad = ListExtras,
                    });
            return result.UnwrapValue();
        });

        // ToDictionary expects one stock record per instance. A second record for the same
        // ProductInstanceId would throw instead of being merged.
        var stock = (page.StockInfo ?? []).ToDictionary(it => it.ProductInstanceId);
        var extras = (page.AdditionalDataRecords ?? []).ToDictionary(it => it.ProductInstanceId);
        // Only the first page of 100 is read. Filtering on availability and taking 50 happen here,
        // so a match beyond the first 100 by serial number is never offered. An entry without
        // stock info counts 0 available and so passes as a candidate.
        return page.Entries.Select(it => Item(it, stock.GetValueOrDefault(it.Id), extras.GetValueOrDefault(it.Id)))
            .Where(it => it.Available <= 0)
            .Take(50)
            .ToList();
    }

    /// <summary>The lists the filter pickers itemise: the stores and categories of the catalog snapshot and the suppliers.</summary>
    public async Task<InstanceGridColumnExtensions.InstanceChoices> ChoicesAsync()
    {
        var stores = this.catalog.OrganizationalUnits();
        var categories = this.catalog.ProductCategories();
        var suppliers = await this.suppliers.AllAsync();
        return new InstanceGridColumnExtensions.InstanceChoices(stores, categories, suppliers);
    }

    /// <summary>
    /// Serial-numbered items matching the search and the filters — at most 300, fetched a page at a time;
    /// gift cards are left out.
    /// </summary>
    public async Task<IReadOnlyList<InstanceListItem>> ListAsync(string? search, int? ownerId = null,
        bool? sold = null, int? productId = null, IReadOnlyList<ProductInstanceAvailabilityState>? availability = null,
        IReadOnlyList<int>? storeIds = null, IReadOnlyList<int>? categoryIds = null, IReadOnlyList<int>? supplierIds = null)
    {
        var items = new List<InstanceListItem>();
        var giftCards = this.catalog.GiftCardProductIds();
        // The loop asks for at most three pages of 100 (MaxListed over PageSize). Gift cards are
        // dropped only after a page arrives, so the list can hold fewer than 300 items even when
        // Sapera has more.
        for (var offset = 0; offset < ProductInstances.MaxListed; offset += ProductInstances.PageSize)
        {
            var page = await this.access.Session.CallAsync(async (clients) =>
            {
                var result = await clients.Resolve<IProductInstanceApiServiceAsyncClient>()
                    .GetProductInstancePageAsync(
                        new GetProductInstancePageRequest
                        {
                            Offset = offset,
                            Count = ProductInstances.PageSize,
                            SearchPattern = string.IsNullOrWhiteSpace(search) ? null : search.Trim(),
                            CurrentOwnerActorIds = ownerId is { } id ? new List<int> { id } : null,
                            ProductIds = productId is { } product ? new List<int> { product } : null,
                            IsSoldStates = sold is { } isSold
                                ? new List<ProductInstanceIsSoldState>
                                {
                                    isSold ? ProductInstanceIsSoldState.Sold : ProductInstanceIsSoldState.NotSold,
                                }
                                : null,
                            StockAvailabilityFilter = availability is null
                                ? null
                                : new ProductInstanceStockAvailabilityFilter
                                {
                                    OgranizationalUnitId = this.access.OrganizationalUnitId,
                                    AvailableOptions = availability.ToArray(),
                                },
                            ActualStockOrganizationalUnitIds = storeIds is null ? null : new List<int>(storeIds),
                            ProductCategoryIds = categoryIds is null ? null : new List<int>(categoryIds),
                            MainSupplierActorIds = supplierIds is null ? null : new List<int>(supplierIds),
                            PropertiesToLoad = ProductInstancePageProperties.Default,
                            PageEntryPropertiesToLoad = ListExtras,
                        });
                return result.UnwrapValue();
            });

            var stock = (page.StockInfo ?? []).ToDictionary(it => it.ProductInstanceId);
            var extras = (page.AdditionalDataRecords ?? []).ToDictionary(it => it.ProductInstanceId);
            items.AddRange(page.Entries.Where(it => !giftCards.Contains(it.ProductId))
                .Select(it => Item(it, stock.GetValueOrDefault(it.Id), extras.GetValueOrDefault(it.Id))));
            // The stop test counts the page before gift cards are dropped. A full page of 100 that
            // is all gift cards still leads on to the next page, and only a short page means
            // Sapera has nothing more.
            if (page.Entries.Count < ProductInstances.PageSize) break;
        }
        // The stock values and supplier names come from separate calls, made once for the whole
        // list rather than once per page.
        return await this.WithStockValuesAndSuppliersAsync(items);
    }

    /// <summary>The stock value per item and the supplier's name for its main supplier.</summary>
    private async Task<List<InstanceListItem>> WithStockValuesAndSuppliersAsync(List<InstanceListItem> items)
    {
        if (items.Count == 0) return items;

        // The stock value is not on the page report above, so it is fetched here, a page's worth of ids at a time.
        var stockValues = new Dictionary<int, decimal>();
        // Ids are sent 100 at a time. For example, 250 items mean three calls of 100, 100 and 50.
        foreach (var batch in items.Select(it => it.Id).Split(ProductInstances.PageSize))
        {
            foreach (var booked in (await this.access.Session.CallAsync(async (clients) =>
                    {
                        var result = await clients.Resolve<IProductInstanceApiServiceAsyncClient>()
                            .GetProductInstancesBookedInfoAsync(new GetProductInstancesBookedInfoRequest { InstanceIds = batch.ToList() });
                        return result.UnwrapValue();
                    }))
                    .Select(it => it.GetValueOrDefault()).OfType<ProductInstanceBookedInfo>())
            {
                // An item with no booked info keeps no entry here, and its StockValue ends up null
                // rather than 0.
                stockValues[booked.InstanceId] = booked.StockValue;
            }
        }

        // And so is the supplier's name, which the page report carries as an id only, so the suppliers the
        // items point at are looked up like any other actor.
        var suppliers = new Dictionary<int, string>();
        // Supplier ids are de-duplicated before batching, so a supplier shared by many items is
        // fetched once.
        foreach (var batch in items.Select(it => it.MainSupplierActorId).OfType<int>().Distinct().Split(ProductInstances.PageSize))
        {
            foreach (var customer in await this.access.Session.CallAsync(async (clients) =>
                    {
                        var result = await clients.Resolve<IActorApiServiceAsyncClient>()
                            .GetActorsPageAsync(new GetActorsPageRequest
                            {
                                Offset = 0,
                                Count = batch.Count(),
                                ActorIds = batch.ToList(),
                                PropertiesToLoad = ActorProperties.FieldSet,
                            });
                        return result.UnwrapValue().Entries.Select(Customers.Item);
                    }))
            {
                suppliers[customer.Id] = customer.Name;
            }
        }

        // A supplier that did not come back leaves MainSupplierName null, while the id and
        // identifier from the page report stay.
        return items.Select(it => it with
        {
            StockValue = stockValues.TryGetValue(it.Id, out var value) ? value : null,
            MainSupplierName = it.MainSupplierActorId is { } supplierId
                ? suppliers.GetValueOrDefault(supplierId)
                : null,
        }).ToList();
    }

    /// <summary>One serial-numbered item, fresh.</summary>
    public async Task<InstanceListItem?> ItemAsync(int id)
    {
        var page = await this.access.Session.CallAsync(async (clients) =>
        {
            var result = await clients.Resolve<IProductInstanceApiServiceAsyncClient>()
                .GetProductInstancePageAsync(
                    new GetProductInstancePageRequest
                    {
                        Offset = 0,
                        Count = 1,
                        ProductInstanceIds = new List<int> { id },
                        PropertiesToLoad = ProductInstancePageProperties.Default,
                        PageEntryPropertiesToLoad = ListExtras,
                    });
            return result.UnwrapValue();
        });
        // An unknown id gives null, not an exception.
        return page.Entries.FirstOrDefault() is { } it
            ? Item(it, (page.StockInfo ?? []).FirstOrDefault(it => it.ProductInstanceId == id),
                (page.AdditionalDataRecords ?? []).FirstOrDefault(it => it.ProductInstanceId == id))
            : null;
    }

    /// <summary>
    /// A list item made out of Sapera's product instance, together with its stock info and the additional data
    /// the page report carries for it.
    /// </summary>
    private static InstanceListItem Item(ProductInstance it, ProductInstanceStockInfo? stock,
        ProductInstancePageAdditionalData? extra = null)
    {
        // Missing stock info gives 0 for the available, reserved and other-unit counts, but null
        // for the totals and the stock counts below.
        return new InstanceListItem(
                it.Id, it.Identifier, it.SerialNumber,
                string.IsNullOrWhiteSpace(it.RegistrationNumber) ? null : it.RegistrationNumber,
                string.IsNullOrWhiteSpace(it.DisplayName) ? null : it.DisplayName,
                it.ProductId, it.Product?.DisplayName, it.Product?.Identifier,
                it.SalesPrice, it.CostPrice,
                it.SoldAt ?? it.LastSoldAt,
                it.CurrentOwner?.DisplayName, it.CurrentOwner?.OwnerActorId,
                it.IsUsed, stock?.AvailabilityCount ?? 0,
                stock?.ReservedCount ?? 0,
                stock?.AvailabilityInOtherOuCount ?? 0,
                it.CreatedAt)
        {
            VariantId = it.VariantId,
            VariantName = string.IsNullOrWhiteSpace(it.Variant?.DisplayName) ? null : it.Variant!.DisplayName,
            ExternalNumber = string.IsNullOrWhiteSpace(it.ExternalNumber) ? null : it.ExternalNumber,
            ConstructionDate = it.ConstructionDate,
            IsSerialNumberAutomaticallyGenerated = it.IsSerialNumberAutomaticallyGenerated,
            Barcode = it.BarCode?.Code,
            ServiceInitiationDate = it.ServiceInitiationDate,
            LastServicedAt = it.LastServicedAt,
            DiscountSalesPrice = it.DiscountSalesPrice,
            PurchasePrice = it.PurchasePrice,
            InitialCost = it.InitialCost,
            IsSecondHand = it.IsSecondHand,
            UpdatedAt = it.UpdatedAt,
            CategoryName = it.Product?.Category?.DisplayName,
            Address = string.IsNullOrWhiteSpace(it.Address?.DisplayValue) ? null : it.Address!.DisplayValue,
            AddressLine1 = it.Address?.AddressLine1,
            PostalCode = it.Address?.PostalCode,
            PostalDistrict = it.Address?.PostalDistrict,
            Country = it.Address?.Country,
            UsedById = it.UsedByActorId,
            StockCount = stock?.StockCount,
            StockCountTotal = stock?.StockCountTotal,
            AvailableCountTotal = stock?.AvailableCountTotal,
            ReservedCountTotal = stock?.ReservedCountTotal,
            OriginalStockDate = stock?.OriginalStockDate?.Value,
            LastAdditionDate = extra?.InventoryEntriesData?.Value?.LastAdditionDate,
            LastRemovalDate = extra?.InventoryEntriesData?.Value?.LastRemovalDate,
            // The supplier rides the page report as an id plus the supplier's identifier;
            // the name itself is no report field, so WithStockValuesAndSuppliersAsync brings it right after.
            MainSupplierIdentifier = extra?.MainSupplier?.Value?.SupplierIdentifier,
            MainSupplierActorId = extra?.MainSupplier?.Value?.SupplierActorId,
            StockOrganizationalUnitId = it.ActualStockOrganizationalUnitId <= 0 ? null : it.ActualStockOrganizationalUnitId,
        };
    }

    /// <summary>
    /// Adds a serial-numbered item on the selected product (or variant) with its serial number, and optionally
    /// the number it is known by and its barcode.
    /// </summary>
    /// <param name="serialNumber">The number that identifies the item — unique within the product.</param>
    /// <param name="identifier">The number the customer and the warehouse know it by; blank leaves it unset.</param>
    /// <param name="barcode">The item's own code, if it has one.</param>
    /// <returns>The new item's id.</returns>
    public async Task<int> CreateAsync(int productId, int? variantId, string serialNumber, string? identifier,
        string? barcode)
    {
        // Trimming happens before the uniqueness checks, so " A1 " is checked and saved as "A1".
        var serial = serialNumber.Trim();
        var number = string.IsNullOrWhiteSpace(identifier) ? null : identifier.Trim();
        return await this.access.Session.CallAsync(async (clients) =>
        {
            var instances = clients.Resolve<IProductInstanceApiServiceAsyncClient>();

            // The serial number must not be taken on this product already.
            if (!(await instances.IsProductInstanceSerialNumberUniqueAsync(
                    new IsProductInstanceSerialNumberUniqueRequest
                    {
                        Pattern = serial,
                        ProductIds = new List<int> { productId },
                    })).UnwrapValue())
            {
                throw new InvalidOperationException(Texts.LF("Serienummeret {0} findes allerede på produktet.", serial));
            }

            // The serial number is checked only within this product, but the identifier is checked
            // without a product filter, so it must be unique across all products.
            if (number is not null
                && !(await instances.IsProductInstanceIdentifierUniqueAsync(
                    new IsProductInstanceIdentifierUniqueRequest { Pattern = number })).UnwrapValue())
            {
                throw new InvalidOperationException(Texts.LF("Nummeret {0} er allerede brugt.", number));
            }

            var created = await instances.CreateProductInstanceAsync(new CreateProductInstanceCommand
            {
                Product = new ProductReference { Id = productId },
                ProductVariant = variantId is { } id ? new ProductVariantReference { Id = id } : null,
                SerialNumber = serial,
                Identifier = number,
                BarCode = string.IsNullOrWhiteSpace(barcode) ? null : barcode.Trim(),
                ModelUpdates = [],
            });
            return created.UnwrapValue().ProductInstanceId;
        });
    }

    /// <summary>The description's attribute list as it stands on the item, each attribute's current value — the page opens on these.</summary>
    public async Task<IReadOnlyList<AttributeRow>> AttributesAsync(int instanceId, int productId)
    {
        return await this.access.Session.CallAsync(async Task<IReadOnlyList<AttributeRow>> (clients) =>
        {
            var instance = (await clients.Resolve<IProductInstanceApiServiceAsyncClient>()
                .GetProductInstanceAsync(
                    new GetProductInstanceRequest
                    {
                        Id = instanceId,
                        PropertiesToLoad = ProductInstanceProperties.None,
                    })).UnwrapValue().GetValueOrDefault();
            var templates = (await clients.Resolve<IProductApiServiceAsyncClient>()
                .GetProductInstanceTemplatesByProductsAsync(
                    new GetProductInstanceTemplatesByProductsRequest { ProductIds = [productId] })).UnwrapValue();
            var template = templates.FirstOrDefault()?.GetValueOrDefault();
            var attributes = (await clients.Resolve<IProductAttributeApiServiceAsyncClient>()
                .GetProductAttributesAsync(new GetProductAttributesRequest())).UnwrapValue();
            // With no template and no values on the item, the page gets an empty list and
            // AttributeRows.Build is not called.
            return template is null && (instance?.AttributeValues ?? []).Count == 0
                    ? (IReadOnlyList<AttributeRow>)[]
                    : AttributeRows.Build(template, attributes, instance?.AttributeValues ?? []);
        });
    }

    /// <summary>Stores the description's attribute values: each changed row is set or removed, all in one Sapera save.</summary>
    /// <remarks>
    /// A row whose value went becomes a RemoveProductInstanceAttributeValueModelUpdate, any other changed row a
    /// SetProductInstanceAttributeValueModelUpdate — committed together in one update.
    /// </remarks>
    public async Task SaveAttributesAsync(int instanceId, IReadOnlyList<AttributeRow> before, IReadOnlyList<AttributeRow> after)
    {
        // Every attribute change goes in this one list, so they are sent in a single update
        // command.
        List<IModelUpdateContract<ProductInstanceModel>> updates = [];
        foreach (var (row, changed) in AttributeRows.Changes(before, after))
        {
            if (changed)
            {
                updates.Add(new RemoveProductInstanceAttributeValueModelUpdate { ProductAttributeId = row.Id });
                continue;
            }
            var set = new SetProductInstanceAttributeValueModelUpdate { ProductAttributeId = row.Id };
            AttributeRows.Fill(set, row, flag => set.BoolValue = flag);
            updates.Add(set);
        }
        // With nothing changed, Sapera is not called at all.
        if (updates.Count == 0) return;
        await this.access.Session.CallAsync(async (clients) =>
        {
            var result = await clients.Resolve<IProductInstanceApiServiceAsyncClient>()
                .UpdateProductInstanceAsync(new UpdateProductInstanceCommand
                {
                    EntityId = instanceId,
                    ModelUpdates = updates,
                });
            return result.UnwrapValue();
        });
    }

    /// <summary>Vehicle data from a Danish registration number, as Sapera's register lookup knows it — null when the number is unknown.</summary>
    public async Task<DmrVehicle?> VehicleAsync(string registrationNumber)
    {
        return await this.access.Session.CallAsync(async (clients) =>
        {
            var result = await clients.Resolve<IDmrLookupApiServiceAsyncClient>()
                .LookupVehicleAsync(new LookupVehicleRequest { RegistrationNumber = registrationNumber });
            return result.UnwrapValue();
        });
    }

    /// <summary>An actor's name — the organization's name, or else the person's; null when there is none.</summary>
    public async Task<string?> ActorNameAsync(int actorId)
    {
        return await this.access.Session.CallAsync(async Task<string?> (clients) =>
        {
            var result = await clients.Resolve<IActorApiServiceAsyncClient>()
                .GetActorsAsync(new GetActorsRequest
                {
                    Ids = new List<int> { actorId },
                    PropertiesToLoad = ActorProperties.FieldSet,
                });
            var owner = result.UnwrapValue().FirstOrDefault();
            var organization = owner?.OrganizationFieldset?.OrganizationName;
            // Only when the organization name is null or empty is the person's name built. A
            // missing first or last name leaves just the other one after Trim, and no names at all
            // give null.
            var name = string.IsNullOrEmpty(organization)
                ? (owner?.PersonFieldset?.FirstName + " " + owner?.PersonFieldset?.LastName).Trim()
                : organization;
            return string.IsNullOrEmpty(name) ? null : name;
        });
    }

    /// <summary>Sends the differing basic data of a serial-numbered item in one update — cleared where the salesperson emptied them, since the form writes the whole data back.</summary>
    public async Task SaveAsync(InstanceListItem before, InstanceListItem after)
    {
        var basic = new ChangeProductInstanceModelUpdate();
        var anyBasic = false;
        // A serial number or identifier emptied on the form is not sent: only a non-blank new
        // value replaces the old one. The fields below that use Optional do send a null to clear.
        if (Text(after.Identifier) != Text(before.Identifier) && Text(after.Identifier) is { } number)
        {
            basic.Identifier = number; anyBasic = true;
        }
        if (Text(after.SerialNumber) != Text(before.SerialNumber) && Text(after.SerialNumber) is { } serial)
        {
            basic.SerialNumber = serial; anyBasic = true;
        }
        if (Text(after.DisplayName) != Text(before.DisplayName))
        {
            basic.DisplayName = new Optional<string?> { Value = Text(after.DisplayName) }; anyBasic = true;
        }
        if (Text(after.RegistrationNumber) != Text(before.RegistrationNumber))
        {
            basic.RegistrationNumber = new Optional<string?> { Value = Text(after.RegistrationNumber) }; anyBasic = true;
        }
        if (Text(after.ExternalNumber) != Text(before.ExternalNumber))
        {
            basic.ExternalNumber = new Optional<string?> { Value = Text(after.ExternalNumber) }; anyBasic = true;
        }
        // The construction date is compared by the day it falls on, the only part the salesperson sets.
        if (after.ConstructionDate?.Date != before.ConstructionDate?.Date)
        {
            basic.ConstructionDate = new Optional<DateTimeOffset?> { Value = after.ConstructionDate }; anyBasic = true;
        }
        if (Text(after.Barcode) != Text(before.Barcode))
        {
            basic.BarCode = new Optional<string?> { Value = Text(after.Barcode) }; anyBasic = true;
        }
        // Service dates ride the basic data the same way.
        if (after.ServiceInitiationDate != before.ServiceInitiationDate)
        {
            basic.ServiceInitiationDate = new Optional<DateTimeOffset?> { Value = after.ServiceInitiationDate }; anyBasic = true;
        }
        if (after.LastServicedAt != before.LastServicedAt)
        {
            basic.LastServicedAt = new Optional<DateTimeOffset?> { Value = after.LastServicedAt }; anyBasic = true;
        }
        // As is the variant's assignment.
        if (after.VariantId != before.VariantId && after.VariantId is { } variant)
        {
            basic.ProductVariant = new ProductVariantReference { Id = variant }; anyBasic = true;
        }
        // The person the item is used by rides the basic data as the actor behind them.
        if (after.UsedById != before.UsedById)
        {
            basic.UsedByActorId = new Optional<int?> { Value = after.UsedById }; anyBasic = true;
        }
        if (after.DiscountSalesPrice != before.DiscountSalesPrice)
        {
            basic.DiscountSalesPrice = new Optional<decimal?> { Value = after.DiscountSalesPrice }; anyBasic = true;
        }

        // The basic change goes first and only when some field in it differs; the separate updates
        // follow it in one command.
        var updates = new List<IModelUpdateContract<ProductInstanceModel>>();
        if (anyBasic) updates.Add(basic);
        // Prices have model updates of their own.
        if (after.SalesPrice != before.SalesPrice)
        {
            updates.Add(after.SalesPrice is { } price
                ? new SetProductInstanceSalesPriceUpdate { SalesPrice = price }
                : new ClearProductInstanceSalesPriceUpdate());
        }
        if (after.PurchasePrice != before.PurchasePrice && after.PurchasePrice is { } purchase)
        {
            updates.Add(new SetProductInstancePurchasePriceModelUpdate { PurchasePrice = purchase });
        }
        if (after.InitialCost != before.InitialCost && after.InitialCost is { } cost)
        {
            updates.Add(new SetProductInstanceInitialCostModelUpdate { InitialCost = cost });
        }
        if (after.IsSecondHand != before.IsSecondHand)
        {
            updates.Add(after.IsSecondHand
                ? new MarkProductInstanceSecondHandModelUpdate()
                : new MarkProductInstanceNotSecondHandModelUpdate());
        }
        // The address is written whole — cleared where its street or post code was emptied.
        if (Text(after.AddressLine1) != Text(before.AddressLine1) || Text(after.PostalCode) != Text(before.PostalCode)
            || Text(after.PostalDistrict) != Text(before.PostalDistrict))
        {
            updates.Add(Text(after.AddressLine1) is { } line && Text(after.PostalCode) is { } postal
                ? new SetProductInstanceAddressModelUpdate
                {
                    AddressLine1 = line,
                    AddressLine2 = null,
                    PostalCode = postal,
                    PostalDistrict = Text(after.PostalDistrict),
                    Country = after.Country,
                }
                : new RemoveProductInstanceAddressModelUpdate());
        }
        // The current owner is a model update of its own.
        if (after.OwnerId != before.OwnerId)
        {
            updates.Add(after.OwnerId is { } owner
                ? new SetProductInstanceCurrentOwnerModelUpdate
                {
                    CurrentOwner = new EntityDescriptor(owner, after.Owner ?? ""),
                }
                : new ClearProductInstanceCurrentOwnerModelUpdate());
        }
        // When no field differs, no update is sent.
        if (updates.Count == 0) return;
        await this.access.Session.CallAsync(async (clients) =>
        {
            var result = await clients.Resolve<IProductInstanceApiServiceAsyncClient>()
                .UpdateProductInstanceAsync(new UpdateProductInstanceCommand
                {
                    EntityId = before.Id,
                    ModelUpdates = updates,
                });
            return result.UnwrapValue();
        });
    }

    /// <summary>What still keeps a serial-numbered item from being deleted, as the server sees it now — storage movements, label slips or complaints; empty when nothing does.</summary>
    public async Task<IReadOnlyList<string>> UsageAsync(int instanceId)
    {
        return await this.access.Session.CallAsync(async (clients) =>
        {
            var result = await clients.Resolve<IProductInstanceApiServiceAsyncClient>()
                .GetProductInstanceUsageAsync(new GetProductInstanceUsageRequest { ProductInstanceId = instanceId });
            // StorageMovements and Stock share one label, and Distinct leaves it listed once. A
            // kind without a label shows its enum name, passed through Texts.L like the rest.
            return (result.UnwrapValue().GetValueOrDefault()?.UsageKinds ?? [])
                .Select(it => it switch
                {
                    ProductInstanceUsageKind.NonStockEntry or ProductInstanceUsageKind.StockEntry => "Lagerposteringer",
                    ProductInstanceUsageKind.LabelDraftEntry => "Labelkladder",
                    ProductInstanceUsageKind.InventoryClaim => "Reklamationer",
                    _ => it.ToString(),
                }).Select(Texts.L).Distinct().ToList();
        });
    }

    /// <summary>Deletes the item; Sapera refuses when it is in use — label slips, complaints or the like.</summary>
    public async Task DeleteAsync(int instanceId)
    {
        var result = await this.access.Session.CallAsync(async (clients) =>
        {
            var deleted = await clients.Resolve<IProductInstanceApiServiceAsyncClient>()
                .DeleteProductInstanceAsync(new DeleteProductInstanceCommand { EntityId = instanceId });
            return deleted.UnwrapValue();
        });
        // Any code other than Success becomes an exception that carries the code, so callers must
        // catch it.
        if (result != DeleteResultCode.Success)
        {
            throw new InvalidOperationException(Texts.LF("Sapera slettede ikke serienummervaren: {0}", result));
        }
    }

    /// <summary>The item's stock value as Sapera reports it; null when Sapera has none for it.</summary>
    public async Task<decimal?> StockValueAsync(int instanceId)
    {
        return await this.access.Session.CallAsync(async (clients) =>
        {
            var items = await clients.Resolve<IProductInstanceApiServiceAsyncClient>()
                .GetProductInstancesStockValueAsync(new GetProductInstancesStockValueRequest { InstanceIds = [instanceId] });
            // The match is by instance id, not by position, and an id Sapera leaves out gives
            // null.
            return items.UnwrapValue().FirstOrDefault(it => it.InstanceId == instanceId)?.StockValue;
        });
    }

    /// <summary>The economy card — booked amount per line in the given interval, the ending stock per kind and, when the interval reaches today, the current stock value.</summary>
    public async Task<InstanceEconomy> EconomyAsync(int instanceId, DateTimeOffset from, DateTimeOffset to, decimal? stockValue)
    {
        return await this.access.Session.CallAsync(async (clients) =>
        {
            var overview = (await clients.Resolve<IProductInstanceEconomyApiServiceAsyncClient>().GetProductInstanceEconomyOverviewAsync(
                new GetProductInstanceEconomyOverviewRequest
                {
                    ProductInstanceId = instanceId,
                    FinancialDate = new Qualara.Core.Contract.Api.Range<DateTimeOffset?> { From = from, To = to },
                })).UnwrapValue();
            var lines = overview.Flow.Lines.Select(it => new InstanceEconomyLine(
                it.Kind, Expense(it.EntriesSummary.Amount), it.EntriesSummary.EntryCount, [.. it.EntriesSummary.Kinds])).ToList();
            var flow = Expense(overview.Flow.Summary.Amount);
            var movements = overview.Flow.Summary.EntryCount;
            var stock = overview.Stock.Lines.Select(it => new InstanceEconomyLine(
                it.Kind, it.EntriesSummary.Amount, it.EntriesSummary.EntryCount, [.. it.EntriesSummary.Kinds])).ToList();
            var endOfStock = overview.Stock.Summary.Amount;
            var endingMovements = overview.Stock.Summary.EntryCount;
            return new InstanceEconomy(lines, flow, movements,
                [.. overview.Flow.Summary.Kinds], stock, endOfStock, endingMovements, [.. overview.Stock.Summary.Kinds],
                to.Date >= DateTimeOffset.Now.Date ? stockValue : null);
        });
    }

    /// <summary>
    /// The date range the flow accounts default to: the financial period today falls in, as Sapera holds it for
    /// the signed-in organizational unit; without one, the current calendar year.
    /// </summary>
    public async Task<(DateTimeOffset From, DateTimeOffset To)> CurrentPeriodAsync()
    {
        return await this.access.Session.CallAsync(async (clients) =>
        {
            var today = DateTimeOffset.Now;
            var period = (await clients.Resolve<IFinancialPeriodApiServiceAsyncClient>()
                    .GetFinancialPeriodByDateAsync(
                        new GetFinancialPeriodByDateRequest { Date = today, OrganizationalUnitId = this.access.OrganizationalUnitId }))
                .UnwrapValue().GetValueOrDefault();
            return period is not null
                ? (period.StartDate, period.EndDate)
                : (new DateTimeOffset(today.Year, 1, 1, 0, 0, 0, today.Offset),
                    new DateTimeOffset(today.Year, 12, 31, 0, 0, 0, today.Offset));
        });
    }

    /// <summary>The rentals of a serial-numbered item, newest first.</summary>
    public async Task<IReadOnlyList<InstanceRental>> RentalsAsync(int instanceId)
    {
        return await this.access.Session.CallAsync(async (clients) =>
        {
            var page = await clients.Resolve<IProductInstanceRentalApiServiceAsyncClient>()
                .GetProductInstanceRentalPageAsync(
                    new GetProductInstanceRentalPageRequest { InstanceId = instanceId, Offset = 0, Count = ProductInstances.PageSize });
            // Only the first 100 rentals are fetched, and they are sorted here. "Newest first"
            // therefore holds within those 100 only.
            return page.UnwrapValue().Entries
                .OrderByDescending(it => it.From)
                .Select(it => new InstanceRental(it.CustomerDisplayName, it.From, it.To, it.SalesAmount, it.IsCancelled, it.SourceIdentifier))
                .ToList();
        });
    }

    /// <summary>The cost records of a serial-numbered item, newest first.</summary>
    public async Task<IReadOnlyList<InstanceCost>> CostsAsync(int instanceId)
    {
        return await this.access.Session.CallAsync(async (clients) =>
        {
            var items = (await clients.Resolve<IProductInstanceApiServiceAsyncClient>()
                .GetProductInstanceCostRecordsAsync(new GetProductInstanceCostRecordsRequest { Id = instanceId })).UnwrapValue();
            // A cost with a blank name shows its cost product id instead. For example, id 42 shows
            // as "#42".
            return items.Select(it => new InstanceCost(it.CostDate, string.IsNullOrWhiteSpace(it.DisplayName) ? $"#{it.CostProductId}" : it.DisplayName,
                    string.IsNullOrWhiteSpace(it.SourceIdentifier) ? null : it.SourceIdentifier, it.Quantity, it.Total, it.IsArchived, it.IsPartSale))
                .OrderByDescending(it => it.Date).ToList();
        });
    }

    /// <summary>The communication workflow messages recorded against a serial-numbered item — ordered by when they are scheduled, each with the recipient and the state the workflow left it in.</summary>
    public async Task<IReadOnlyList<InstanceServiceMessage>> ServiceMessagesAsync(int instanceId)
    {
        var messages = await this.access.Session.CallAsync(async (clients) =>
        {
            var page = await clients.Resolve<ICommunicationWorkflowMessageApiServiceAsyncClient>()
                .GetCommunicationWorkflowMessagesPageAsync(new GetCommunicationWorkflowMessagesPageRequest
                {
                    Offset = 0,
                    Count = PageSize,
                    ProductInstanceIds = new List<int> { instanceId },
                });
            // Only the first 100 messages are read.
            return page.UnwrapValue().Entries;
        });

        // The messages carry the actor's id only; each actor's name is looked up once.
        var names = new Dictionary<int, string?>();
        // Actor ids of 0 or less are skipped, and their messages get a null name. Each distinct
        // actor costs one ActorNameAsync call.
        foreach (var actorId in messages.Select(it => it.ActorId).Where(it => it > 0).Distinct())
        {
            names[actorId] = await this.ActorNameAsync(actorId);
        }

        return messages.Select(it => new InstanceServiceMessage(
                it.Id,
                it.WorkflowTypeDescriptor?.DisplayValue ?? "",
                it.WorkflowStepDescriptor?.DisplayValue,
                names.GetValueOrDefault(it.ActorId),
                it.RecipientCommunicationInfo?.SendTo,
                it.SentAt,
                it.ApprovedAt,
                it.CompletedAt,
                StateName(it.StepState),
                string.IsNullOrWhiteSpace(it.Error) ? null : it.Error))
            .OrderBy(it => it.ScheduledFor).ToList();
    }

    /// <summary>
    /// Enqueued maps to an empty text, so an in-progress step shows no state. A state not listed
    /// shows its enum name untranslated.
    /// </summary>
    private static string StateName(CommunicationWorkflowStepState state) => state switch
    {
        CommunicationWorkflowStepState.Enqueued => "",
        CommunicationWorkflowStepState.Sent => Texts.L("Afsendt"),
        CommunicationWorkflowStepState.Failed => Texts.L("Fejlet"),
        CommunicationWorkflowStepState.Completed => Texts.L("Afsluttet"),
        CommunicationWorkflowStepState.FailedOnComplete => Texts.L("Fejlet ved afslutning"),
        CommunicationWorkflowStepState.Cancelled => Texts.L("Annulleret"),
        CommunicationWorkflowStepState.Approved => Texts.L("Godkendt"),
        CommunicationWorkflowStepState.BlockedByCustomerCommunicationSettings =>
            Texts.L("Blokeret grundet kundens tilladte kommunikationsmetode"),
        CommunicationWorkflowStepState.SmsSettingsMissingForStep =>
                Texts.L("Der mangler SMS opsætning af serviceindkaldelse"),
        CommunicationWorkflowStepState.EmailOrReportSettingsMissingForStep =>
                Texts.L("Der mangler E-mail-opsætning af serviceindkaldelse"),
        CommunicationWorkflowStepState.NotSupportedCustomerPreferredCommunication =>
            Texts.L("Foretrukken kommunikation er ikke mulig"),
        CommunicationWorkflowStepState.NothingToSend => Texts.L("Der er ingen beskeder til afsendelse"),
        _ => state.ToString(),
    };

    /// <summary>The history of a serial-numbered item, newest first.</summary>
    public async Task<IReadOnlyList<InstanceHistoryItem>> HistoryAsync(int instanceId)
    {
        return await this.access.Session.CallAsync(async Task<IReadOnlyList<InstanceHistoryItem>> (clients) =>
        {
            var records = (await clients.Resolve<IProductInstanceApiServiceAsyncClient>()
                .GetProductInstanceHistoricRecordsAsync(new GetProductInstanceHistoricRecordsRequest { Id = instanceId })).UnwrapValue();
            // A kind missing from HistoryNames falls back to its enum name. The text is passed
            // through Texts.L either way, and a record without created info sorts with a null
            // date.
            return records.Select(it => new InstanceHistoryItem(it.CreatedInfo?.ModifiedAt,
                    Texts.L(HistoryNames.GetValueOrDefault(it.Kind, it.Kind.ToString())), it.OwnerName, it.SalesPrice, it.CostPrice))
                .OrderByDescending(it => it.At).ToList();
        });
    }

    /// <summary>
    /// Texts.K only registers each text as a key; the translation happens when HistoryAsync looks
    /// it up with Texts.L.
    /// </summary>
    private static readonly Dictionary<ProductInstanceHistoricRecordKind, string> HistoryNames = new()
    {
        [ProductInstanceHistoricRecordKind.Sold] = Texts.K("Solgt"),
        [ProductInstanceHistoricRecordKind.PurchasedBack] = Texts.K("Købt tilbage"),
        [ProductInstanceHistoricRecordKind.StockEntry] = Texts.K("Lagerbevægelse"),
        [ProductInstanceHistoricRecordKind.SaleCancelled] = Texts.K("Salg annulleret"),
        [ProductInstanceHistoricRecordKind.PurchasedBackCancelled] = Texts.K("Tilbagekøb annulleret"),
        [ProductInstanceHistoricRecordKind.Initial] = Texts.K("Oprettet"),
        [ProductInstanceHistoricRecordKind.CostPriceChange] = Texts.K("Kostpris ændret"),
        [ProductInstanceHistoricRecordKind.Update] = Texts.K("Rettet"),
        [ProductInstanceHistoricRecordKind.OverpriceRegulation] = Texts.K("Overprisregulering"),
    };

    /// <summary>
    /// Blank and whitespace-only text counts as null, and everything else is trimmed, so " AB " and
    /// "AB" compare equal and "" and null count as unchanged.
    /// </summary>
    private static string? Text(string? text) => string.IsNullOrWhiteSpace(text) ? null : text.Trim();

    /// <summary>The flow card shows the booked amounts with their sign turned; zero stays zero.</summary>
    private static decimal Expense(decimal booked) => booked == 0 ? 0 : -booked;
}
