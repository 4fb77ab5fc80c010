using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using System.Linq;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
/// What the bulk operations may ask of the Sapera API. The <see cref="ProductBulkRunner"/> drives it
/// from off the UI thread: fetch in pages, change in batches, log as it goes.
/// </summary>
public sealed partial class ProductBulkClient : IThrottledBulkClient {
  /// <summary>
  /// Writes the obsolescence lines of one product as stock draft entries into the stock appendix, without booking
  /// them. Returns the error text, or null when the entries were made.
  /// </summary>
  public string? CreateObsolescenceLines(int stockAppendixId, int productId, IReadOnlyList<ObsolescenceLine> lines,
      DateTimeOffset asOf, DateTimeOffset stockDate) {
    using (TokenContext.BeginScope(this.Token)) {
      var sources = lines.Select(line => {
        var source = new CreateStockDraftEntrySource {
          ProductId = productId,
          VariantId = line.VariantId,
          OrganizationalUnitId = line.OrganizationalUnitId,
          ProductLocationId = line.LocationId,
          Count = line.Count,
          StockDate = stockDate,
          InitialCostPrice = line.CostPrice.ToOptional(),
          CostPrice = line.NewCostPrice.ToOptional(),
          Description = Obsolescence.Description(line.Percent, line.OriginalStockDate, asOf).ToOptional(),
        };
        // Instance ids are set only for a line that carries an instance; other lines leave the
        // option unset.
        if (line.InstanceId is { } instanceId) source.InstanceIds = Optional.New<IList<int>>(new List<int> { instanceId });
        return source;
      }).ToList();
      var response = this.Resolve<IStockDraftEntryApiServiceClient>().CreateStockDraftEntries(new() {
        StockAppendixId = stockAppendixId,
        StockDraftEntrySources = sources,
        SuppressAutoBook = true.ToOptional(),
      });
      // The message is preferred; when the error has none, its code is returned so the caller
      // still gets non-null text on failure.
      return response.IsFailed ? response.Error?.Message ?? response.Error?.ErrorCode.ToString() : null;
    }
  }

  /// <summary>
  /// The availability layers of a product, paged until a short page arrives.
  /// </summary>
  private List<GetProductAvalabilityResultItem> AvailabilityLayers(int productId, CancellationToken cancellationToken) {
    var layers = new List<GetProductAvalabilityResultItem>();
    GetProductsAvailabilityPageResult page;
    do {
      page = this.Throttle.Measure("read", cancellationToken, () => this.Resolve<IStockEntryApiServiceClient>()
        .GetProductAvailabilityPage(new() {
          ProductId = productId,
          Offset = layers.Count,
          Count = LayerPageSize,
        }).UnwrapValue());
      layers.AddRange(page.Entries);
    } while (page.Entries.Count >= LayerPageSize);
    return layers;
  }

  /// <summary>
  /// One availability layer off the API, carrying the write-down already recorded in its stock draft entry. The
  /// percentage is read off the description of a deprecation draft entry
  /// (<see cref="Obsolescence.WrittenDownPercent"/>); an entry that is no deprecation carries none.
  /// </summary>
  private static ObsolescenceLayer ToLayer(GetProductAvalabilityResultItem item, StockEntry? entry) {
    // The layer's own cost price wins, then the draft entry's; with neither, the cost is zero and
    // so is the base cost derived from it.
    var cost = item.CostPrice ?? entry?.CostPrice ?? 0m;
    // Only a Deprecation draft yields a description to parse, so a write-down percentage is never
    // read off an entry of another kind.
    var comment = entry?.StockDraft?.Kind == StockDraftKind.Deprecation ? entry.StockDraftEntry?.Description : null;
    var percent = Obsolescence.WrittenDownPercent(comment);
    // The original stock date recorded in the write-down's description takes precedence over the
    // layer's, so a repeated write-down keeps ageing from the first stock date.
    return new(item.ProductVariantId, item.ProductInstanceId, item.OrganizationalUnitId, item.ProductLocationId, item.StockDate,
        Obsolescence.WrittenDownOriginalStockDate(comment) ?? item.OriginalStockDate, item.FifoStockCount,
        cost, Obsolescence.BaseCostPrice(cost, percent), percent);
  }

  /// <summary>
  /// Every user that can be entered on a transaction: the accounts that are not deleted, the system account
  /// and the built-in accounts removed, ordered by login.
  /// </summary>
  public IReadOnlyList<SaperaUserChoice> Users() {
    using var token = TokenContext.BeginScope(this.Token);
    // The accounts Sapera ships in every unit, which no person in the list has.
    var builtIn = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
      "system", "admin", "guest", "AgentUser", "testadmin",
    };
    return this.Resolve<IUserApiServiceClient>().GetAllUsers(new GetAllUsersRequest())
        .UnwrapValue().Where(it => !it.IsDeleted && it.Id != -1 && !builtIn.Contains(it.Name))
        .Select(it => new SaperaUserChoice(it.Name, string.IsNullOrWhiteSpace(it.DisplayName) ? it.Name : it.DisplayName))
        .OrderBy(it => it.Login, StringComparer.CurrentCultureIgnoreCase).ToList();
  }

  /// <summary>The suppliers whose number or name begins with the text, still able to receive stock.</summary>
  public IReadOnlyList<SupplierChoice> FindSuppliers(string? text, int count) {
    using var token = TokenContext.BeginScope(this.Token);
    var request = new GetActorsPageRequest {
      Offset = 0,
      Count = count,
      RoleSystemName = "Supplier".ToOptional(),
      PropertiesToLoad = ActorProperties.FieldSet,
      SortInfo = [new() { SortProperty = ActorSortProperty.IdentifierSearch, SortDirection = Core.Contract.Api.SortDirection.Ascending }],
    };
    // A blank or null text sends no search pattern, so the first page of suppliers by number is
    // returned unfiltered.
    if (!string.IsNullOrWhiteSpace(text)) request.SearchPattern = text.Trim().ToOptional();
    return this.Resolve<IActorApiServiceClient>().GetActorsPage(request).UnwrapValue().Entries
        .Select(it => new SupplierChoice(it.Id, it.IdentifierSearch?.Trim() ?? string.Empty, it.ActorText ?? string.Empty)).ToList();
  }

  /// <summary>
  /// Creates a user in this organisational unit and, given a group, adds it to that group. Returns the
  /// error text, or null when all went through.
  /// </summary>
  public string? CreateUser(string login, string name, string password, int? groupId) {
    using var token = TokenContext.BeginScope(this.Token);
    var response = this.Resolve<IUserApiServiceClient>().CreateUser(new() {
      Name = login,
      DisplayName = name,
      Password = password,
      IsPasswordCaseInvensitive = false.ToOptional(),
      OrganizationalUnitId = this.OrganizationalUnitId,
      ModelUpdates = [],
    });
    if (response.IsFailed) return response.Error?.Message ?? response.Error?.ErrorCode.ToString();
    // Without a group the user is done; membership is only attempted after the user exists. If it
    // fails, the user stays created and only the membership error is returned.
    if (groupId is not { } id) return null;
    var membership = this.Resolve<IMembershipApiServiceClient>().UpdateMembership(new() {
      Operations =
      [
          new() { Operation = Qualara.Security.Web.ServiceClients.MembershipOperationType.Add, Trustee = new() { Id = response.UnwrapValue().Id }, GroupId = id },
      ],
    });
    return membership.IsFailed ? membership.Error?.Message ?? membership.Error?.ErrorCode.ToString() : null;
  }

  /// <summary>
  /// A supplier made on the spot from a name: a Person with the Supplier role, the name split at the last
  /// space into first and last name. The actor just made is read off again for its number, which a book needs.
  /// </summary>
  public SupplierChoice CreateSupplier(string name) {
    using var token = TokenContext.BeginScope(this.Token);
    // Splitting on spaces with empties removed: "Anna van Dijk" gives first name "Anna van" and
    // last name "Dijk"; a single word becomes the last name only.
    var words = name.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var command = new CreateActorCommand { RoleNames = ["Person", "Supplier"] };
    command.ModelUpdates.Add(new ChangePersonFieldsetUpdate {
      FirstName = (words.Length > 1 ? string.Join(" ", words[..^1]) : null).ToOptional(),
      LastName = (words.Length > 0 ? words[^1] : name.Trim()).ToOptional(),
    });
    var response = this.Resolve<IActorApiServiceClient>().CreateActor(command);
    if (response.IsFailed) throw new InvalidOperationException(response.Error?.Message ?? response.Error?.ErrorCode.ToString());
    var id = response.UnwrapValue();
    // CreateActor returns only the id, so the actor is read back to obtain the number the service
    // assigned.
    var actor = this.Resolve<IActorApiServiceClient>().GetActorsPage(new GetActorsPageRequest {
      Offset = 0,
      Count = 1,
      PropertiesToLoad = ActorProperties.FieldSet,
      ActorIds = Optional.New<IList<int>>(new List<int> { id }),
    }).UnwrapValue().Entries.FirstOrDefault();
    var number = actor?.IdentifierSearch?.Trim();
    // A supplier without a number cannot be picked up by a book, which finds its supplier by number.
    if (string.IsNullOrEmpty(number)) throw new InvalidOperationException($"The supplier '{name}' was made (#{id}) without a number: give it one in Sapera.");
    return new SupplierChoice(id, number, actor?.ActorText ?? name);
  }

  /// <summary>
  /// A search tag of the given type made on the spot the name is first used. Returns its id.
  /// </summary>
  public int CreateSearchTag(int searchTagTypeId, string name) {
    using var token = TokenContext.BeginScope(this.Token);
    var response = this.Resolve<ISearchTagApiServiceClient>().CreateSearchTag(new() {
      SearchTagTypeId = searchTagTypeId,
      DisplayName = name.Trim(),
    });
    if (response.IsFailed) throw new InvalidOperationException(response.Error?.Message ?? response.Error?.ErrorCode.ToString());
    return response.UnwrapValue();
  }

  /// <summary>
  /// Every product whose value of the attribute matches the pattern (SQL LIKE, &quot;%&quot; when none is given): the ids
  /// are read first, then fetched as enriched <see cref="VariantSource"/> rows off the families in the catalogue load.
  /// </summary>
  public IReadOnlyList<VariantSource> VariantSources(int attributeId, string? pattern,
      ProductBulkCatalog catalog, IProgress<BulkSearchProgress>? progress, CancellationToken cancellationToken) {
    var filter = new ProductBulkFilter {
      AttributeId = attributeId,
      AttributeValue = string.IsNullOrWhiteSpace(pattern) ? "%" : pattern.Trim(),
    };
    var ids = this.AllIds(filter, catalog);
    return this.LoadVariantSources(ids, catalog, attributeId, cancellationToken, progress);
  }

  /// <summary>
  /// The parent rows behind a set of identifiers, by exact match: the identifiers are looked up in batches
  /// of a hundred, and the products found are fetched as enriched rows, keyed by identifier regardless of case.
  /// An identifier that is not found is missing from the result.
  /// </summary>
  public IReadOnlyDictionary<string, VariantSource> VariantParents(IReadOnlyCollection<string> identifiers,
      ProductBulkCatalog catalog, int attributeId, CancellationToken cancellationToken) {
    using var token = TokenContext.BeginScope(this.Token);
    // Identifiers go out in batches of a hundred; 250 identifiers make three calls of 100, 100 and
    // 50. Only lookups with a Successful result count, so an unknown identifier just drops out.
    // Distinct keeps a product named twice from being loaded twice.
    var hits = identifiers.Chunk(100).SelectMany(batch => this.Throttle.Measure("read", cancellationToken, () => this.Resolve<IProductApiServiceClient>()
      .GetProductInfosByIdentifiers(new() { Identifiers = batch.ToList() }).UnwrapValue()
      .Where(it => it.ResultCode == Core.Contract.Api.Response.Result.GetResultCode.Success).Select(it => it.UnwrapValue().Id).ToList())).Distinct().ToList();
    return this.LoadVariantSources(hits, catalog, attributeId, cancellationToken)
      .GroupBy(it => it.Identifier, StringComparer.OrdinalIgnoreCase).ToDictionary(it => it.Key, it => it.First(), StringComparer.OrdinalIgnoreCase);
  }

  /// <summary>
  /// The enriched identity behind a set of catalogue ids in paged fetches, enabled and disabled products both, with
  /// their barcodes and variants, off the families in the one catalogue load.
  /// Shared by the editor's family (VariantSources) and the Excel load's parent lookup.
  /// </summary>
  private IReadOnlyList<VariantSource> LoadVariantSources(IReadOnlyList<int> ids, ProductBulkCatalog catalog,
      int attributeId, CancellationToken cancellationToken, IProgress<BulkSearchProgress>? progress = null)
      => this.ForBatches(ids, cancellationToken, (client, batch) => {
        // Each batch is fetched as its own page from offset zero, sized to the batch, so the whole
        // batch arrives in one call.
        var request = NewRequest(0, batch.Count);
        request.Ids = Optional.New<IList<int>>(batch.ToList());
        // Disabled products are included too, so a phased-out parent or family member is still
        // found.
        request.EnableStateOptions = EnableStateOptions.All.ToOptional();
        // Barcodes and variants are added to the default property set rather than replacing it,
        // since the row is also built from the defaults.
        request.PropertiesToLoad = (request.PropertiesToLoad.Value | ProductProperties.Barcodes | ProductProperties.Variants).ToOptional();
        return client.GetProductPage(request).UnwrapValue().Entries.Select(entry => {
          var row = ProductRow.From(entry, catalog, this.OrganizationalUnitId);
          var product = entry.Product;
          // A product without variants yields empty identifier and name lists rather than null.
          var variants = product.Variants ?? [];
          return new VariantSource(product.Id, row.Identifier, row.DisplayName, row.CategoryId, row.CategoryName, product.Kind,
              product.IsProductInstancesSupported, variants.Select(it => it.Identifier ?? string.Empty).ToList(),
              variants.Select(it => it.DisplayName ?? string.Empty).ToList(), product.PhasedOut, catalog.AttributeText(row, attributeId),
              (product.BarCodes ?? []).ToList(), row.Costs?.CostPrice, row.Costs?.DefaultCostPrice);
        });
      }, progress);

  /// <summary>
  /// Sapera's Variants switch on a category: a category that does not support variants refuses a variant
  /// parent. Only the switch is changed; the product is then created as a variant parent by
  /// <see cref="CreateVariantParent"/>, like any other. Returns the error text, or null.
  /// </summary>
  public string? EnableVariantsOnCategory(int categoryId) {
    using var token = TokenContext.BeginScope(this.Token);
    var command = new Qualara.Inventory.Web.ServiceClients.UpdateProductCategoryCommand { EntityId = categoryId };
    // Only the Variants switch is sent; other category fields stay as they are.
    command.ModelUpdates.Add(new Qualara.Inventory.Web.ServiceClients.ChangeProductCategoryModelUpdate { IsVariantsSupported = true.ToOptional() });
    var response = this.Resolve<Qualara.Inventory.Web.ServiceClients.IProductCategoryApiServiceClient>().UpdateProductCategory(command);
    return response.IsFailed ? response.Error?.Message ?? response.Error?.ErrorCode.ToString() : null;
  }

  /// <summary>
  /// The family's parent product, made under the group's identifier and category with the first child's
  /// name and kind. The new product's id is read off the response; a failure throws with the error it carries.
  /// </summary>
  public int CreateVariantParent(VariantGroupPlan group, VariantChildPlan first) {
    using var token = TokenContext.BeginScope(this.Token);
    // The create runs with no cancellation so a product is never left half-requested once the plan
    // has started writing.
    var response = this.Throttle.Measure("write", CancellationToken.None, () => this.Resolve<IProductApiServiceClient>().CreateProduct(new() {
      Identifier = group.ParentIdentifier.ToOptional(),
      DisplayName = first.Product.DisplayName,
      ProductCategoryId = group.CategoryId,
      Kind = first.Product.Kind,
    }));
    if (response.IsFailed) throw new InvalidOperationException(response.Error?.Message ?? response.Error?.ErrorCode.ToString());
    // The parent takes its name and kind from the first child, so the group's children must all be
    // meant to share them.
    return response.UnwrapValue().Id;
  }

}
