/*
 * Checks a unit's product category setup and turns one of its findings into a fix. The check
 * reports three things: categories whose accounts the server rejects, categories that have stock
 * accounts but automatic cost-of-sales booking switched off, and categories holding stock products
 * but with automatic cost price updates switched off. The fix switches automatic cost price on for
 * the chosen units with their own stock and passes a plan of changes to ApplyFinanceFix with a
 * dry-run flag. Both read a unit's settings the same way and share the static predicates, so the
 * fix targets the categories that the check's cost price finding names.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;
namespace Qualara.SyncTool.Ai
{
    public sealed partial class SetupAssistantTools : ISetupAssistantTools
    {
        /// <summary>
        /// Returns Missing when no categories exist, Ok when nothing is found, and otherwise
        /// Warning. The local functions after the final return capture stockByCategory and
        /// propsById, so they must run after those are filled.
        /// </summary>
        private SetupCheckItem CheckProductCategories(int ouId, AccountResolver accounts)
        {
            IProductCategoryApiServiceClient categoryClient = _modelController.Resolve<IProductCategoryApiServiceClient>();
            // Categories may repeat an Id, so the dictionaries below group by Id and keep the
            // first entry.
            List<ProductCategory> categories = categoryClient.GetProductCategories(new GetProductCategoriesRequest()).UnwrapValue().ToList();
            if (categories.Count == 0)
            {
                return Missing("product_categories", "Produktkategorier", "Ingen produktkategorier oprettet.", null);
            }
            Dictionary<int, string> namesById = categories
                .GroupBy(it => it.Id)
                .ToDictionary(it => it.Key, it => it.First().DisplayName);
            // The server validates accounts per category for this unit and keys each result by
            // category Id.
            IList<KeyedResult<int, ProductCategoryValidationResult>> validation = categoryClient
                .CheckProductCategoriesValid(new CheckProductCategoriesValidRequest { OrganizationalUnitId = Optional.ToOptional(ouId) })
                .UnwrapValue();
            // Deleted or unbookable categories are left out of the invalid-account report.
            HashSet<int> unbookableIds = categories
                .Where(it => it.IsDeleted || it.CannotBeBooked)
                .Select(it => it.Id)
                .ToHashSet();
            // The newest active override for the organizational unit wins.
            Dictionary<int, ProductCategoryProps> propsById = categories
                .GroupBy(it => it.Id)
                .ToDictionary(it => it.Key, it => (it.First().OverridableProperties ?? new List<ProductCategoryPropsRecord>())
                    .Where(record => record.OrganizationalUnitId == ouId && !record.IsArchived && record.Item != null)
                    .OrderByDescending(record => record.Id)
                    .FirstOrDefault()?.Item);
            // Caches each category's stock state so its product count is fetched at most once per
            // check.
            Dictionary<int, bool> stockByCategory = new Dictionary<int, bool>();
            List<string> invalid = new List<string>();
            foreach (KeyedResult<int, ProductCategoryValidationResult> keyed in validation)
            {
                ProductCategoryValidationResult result = keyed.UnwrapValue();
                // Only InvalidAccounts results count, and only for categories present in the
                // category list.
                if (result.ResultKind == ProductCategoryValidationResultKind.InvalidAccounts
                    && !unbookableIds.Contains(keyed.Key) && namesById.ContainsKey(keyed.Key))
                {
                    string name = namesById.TryGetValue(keyed.Key, out string? displayName) ? displayName : $"#{keyed.Key}";
                    // Entries whose unit Id is -1 are dropped. An entry with no unit passes,
                    // because null is not -1.
                    List<OrganizationalUnitToInvalidAccounts> ous = result.OrganizationalUnitsWithMissingAccounts
                        .Concat(result.OrganizationalUnitsWithErrorAccounts)
                        .Where(ou => ou.OrganizationalUnit?.Id != -1)
                        .ToList();
                    // If only Id -1 entries remained, the category is not reported.
                    if (ous.Count == 0)
                    {
                        continue;
                    }
                    // Account numbers from the missing and error entries are merged without
                    // repeats.
                    List<int> accountNumbers = ous
                        .SelectMany(ou => ou.InvalidAccountNumbers)
                        .Distinct()
                        .ToList();
                    // Only the category's own stock accounts are invalid and nothing is in stock.
                    if (accountNumbers.Count > 0
                        && accountNumbers.All(CategoryStockAccounts(keyed.Key).Contains) && !HasStock(keyed.Key))
                    {
                        // For example, stock accounts {2000, 2010}, invalid {2000} and no stock
                        // products: the category is skipped entirely.
                        continue;
                    }
                    // For example, invalid {2000, 5000}, stock account 2000 and no stock: only
                    // 5000 is named. When the category has stock, both are named.
                    List<string> accountNames = accountNumbers
                        .Where(account => IsReportedInvalidAccount(keyed.Key, account, CategoryStockAccounts, HasStock))
                        .Select(account => accounts.ByNumber(account))
                        .ToList();
                    // With no account names left, the entry is just the category name.
                    invalid.Add(accountNames.Count == 0 ? name : name + " → " + string.Join(", ", accountNames));
                }
            }
            // Only a category with its own override for the unit counts, and only if that override
            // sets IsAutoBookStockAllowed to false and names at least one stock account.
            List<string> autoBookStockOff = categories
                .Where(it => it.IsEnabled && !it.IsAbstract && !it.IsDeleted)
                .Select(it => WithCategoryProps(it, propsById))
                .Where(it => IsAutoBookStockOff(it, CategoryStockAccounts))
                .Select(it => it.Item1.DisplayName)
                .ToList();
            string autoBookStockNote = autoBookStockOff.Count != 0
                ? $" {autoBookStockOff.Count} kategorier med lagerkonti har automatisk bogføring af vareforbrug slået fra: salg fra dem bogfører ikke vareforbrug (kategoriimportens AutoBookStock)."
                : "";
            // The pattern match runs before hasStock, so products are counted only for categories
            // whose override sets AutoUpdateCostPrice to false.
            List<string> autoCostPriceOff = categories
                .Where(it => it.IsEnabled && !it.IsAbstract && !it.IsDeleted)
                .Select(it => WithCategoryProps(it, propsById))
                .Where(it => IsAutoCostPriceOff(it, HasStock))
                .Select(it => it.Item1.DisplayName)
                .ToList();
            string autoCostPriceNote = autoCostPriceOff.Count != 0
                ? $" {autoCostPriceOff.Count} kategorier med lagervarer har 'Opdatér kostpris automatisk' slået fra: varernes kostpris følger ikke indkøbene (set_category_auto_cost_price)."
                : "";
            // Invalid accounts alone decide the summary, but any of the three findings makes the
            // result a Warning.
            if (invalid.Count == 0 && autoBookStockOff.Count == 0 && autoCostPriceOff.Count == 0)
            {
                return Ok("product_categories", "Produktkategorier", $"{categories.Count} produktkategorier, alle med gyldig kontering.", null);
            }
            // Every invalid-account entry is listed, while each of the two settings lists is
            // capped at 20 names.
            List<string> details = invalid
                .Concat(autoBookStockOff.Take(20).Select(it => it + " → vareforbrug bogføres ikke automatisk"))
                .Concat(autoCostPriceOff.Take(20).Select(it => it + " → kostprisen opdateres ikke automatisk"))
                .ToList();
            // With no invalid accounts, the summary says the accounts are valid and the notes
            // carry the warnings.
            string summary = invalid.Count != 0
                ? $"{invalid.Count} af {categories.Count} produktkategorier mangler/har ugyldig kontering."
                : $"{categories.Count} produktkategorier med gyldig kontering.";
            return Warning("product_categories", "Produktkategorier", summary + autoBookStockNote + autoCostPriceNote, details);

            // A category counts as holding stock when at least one Stock-kind product is in it for
            // this unit. A missing count reads as 0, which means no stock.
            bool HasStock(int categoryId)
            {
                if (!stockByCategory.TryGetValue(categoryId, out bool stock))
                {
                    IProductApiServiceClient productClient = _modelController.Resolve<IProductApiServiceClient>();
                    // Stores the result in the cache and in the returned variable in one step.
                    stockByCategory[categoryId] = stock = productClient.GetProductsCount(new GetProductsCountRequest
                    {
                        Filter = new ProductFilterModel
                        {
                            CategoryIds = Optional.New<IList<int>>(new List<int> { categoryId }),
                            IncludeKind = Optional.New(new[] { ProductKind.Stock }),
                        },
                        OrganizationalUnitId = Optional.ToOptional(ouId),
                    }).UnwrapValue().GetValueOrDefault() > 0;
                }
                return stock;
            }

            // Collects the four stock account numbers from the unit override and drops unset ones.
            // A category with no override gets an empty set, so none of its accounts is treated as
            // a stock account.
            IReadOnlySet<int> CategoryStockAccounts(int categoryId)
            {
                ProductCategoryProps? props = propsById.GetValueOrDefault(categoryId);
                if (props == null)
                {
                    return new HashSet<int>();
                }
                return new int?[]
                    {
                        props.SubstractionStockAccountNumber,
                        props.AdditionStockAccountNumber,
                        props.UsedSubstractionStockAccountNumber,
                        props.UsedAdditionStockAccountNumber
                    }
                    .OfType<int>()
                    .ToHashSet();
            }
        }

        /// <summary>
        /// An invalid account is reported unless it is one of the category's own stock accounts
        /// and nothing is in stock in the category.
        /// </summary>
        private static bool IsReportedInvalidAccount(int categoryId, int account, Func<int, IReadOnlySet<int>> stockAccounts, Func<int, bool> hasStock) =>
            !stockAccounts(categoryId).Contains(account) || hasStock(categoryId);

        /// <summary>The category with its settings for the unit (null when it has none of its own).</summary>
        private static (ProductCategory, ProductCategoryProps?) WithCategoryProps(ProductCategory category, Dictionary<int, ProductCategoryProps?> propsById) =>
            (category, propsById.GetValueOrDefault(category.Id));

        /// <summary>Automatic booking of the cost of sales is off on a category that has stock accounts.</summary>
        private static bool IsAutoBookStockOff((ProductCategory, ProductCategoryProps?) category, Func<int, IReadOnlySet<int>> stockAccounts) =>
            category.Item2 is { IsAutoBookStockAllowed: false } && stockAccounts(category.Item1.Id).Count > 0;

        /// <summary>'Opdatér kostpris automatisk' is off on a category that holds stock products.</summary>
        private static bool IsAutoCostPriceOff((ProductCategory, ProductCategoryProps?) category, Func<int, bool> hasStock) =>
            category.Item2 is { AutoUpdateCostPrice: false } && hasStock(category.Item1.Id);

        /// <summary>
        /// Slår 'Opdatér kostpris automatisk' til på de produktkategorier med lagervarer, hvor den er slået fra, i de
        /// angivne afdelinger med eget lager (ingen angivet: dem alle), så varernes kostpris følger indkøbene.
        /// </summary>
        public FinanceFixResult SetCategoryAutoCostPrice(IReadOnlyList<string> units, bool dryRun)
        {
            // The session token scope stays open until the method returns and covers every client
            // call below, including the planned updates.
            using var scope = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
            // Only units with their own stock can be chosen.
            List<(int Id, string Name)> stockUnits = LoadStockUnits();
            var problems = new List<string>();
            // An empty unit list selects every stock unit.
            var selected = units.Count == 0 ? stockUnits.ToList() : new List<(int Id, string Name)>();
            foreach (string name in units)
            {
                // Names are trimmed and compared case-insensitively, and the first match wins. An
                // unknown name becomes a problem entry instead of stopping the fix.
                if (stockUnits.FindIndex(it => it.Name.Equals(name.Trim(), StringComparison.OrdinalIgnoreCase)) is var index and >= 0) selected.Add(stockUnits[index]);
                else problems.Add($"{name}: ikke en afdeling med eget lager");
            }

            IProductCategoryApiServiceClient categoryClient = _modelController.Resolve<IProductCategoryApiServiceClient>();
            // DistinctBy keeps the first category per Id, as the check does, and ToDictionary
            // below would throw on a repeated Id.
            List<ProductCategory> categories = categoryClient.GetProductCategories(new GetProductCategoriesRequest()).UnwrapValue()
                .Where(it => it.IsEnabled && !it.IsAbstract && !it.IsDeleted)
                .DistinctBy(it => it.Id)
                .ToList();
            var plan = new List<PlannedChange>();
            // Naming a unit twice adds it once.
            foreach ((int ouId, string unitName) in selected.DistinctBy(it => it.Id))
            {
                // The newest active override of the unit, as the check reads it.
                Dictionary<int, ProductCategoryProps?> propsById = categories.ToDictionary(it => it.Id, it => (it.OverridableProperties ?? new List<ProductCategoryPropsRecord>())
                    .Where(record => record.OrganizationalUnitId == ouId && !record.IsArchived && record.Item != null)
                    .OrderByDescending(record => record.Id)
                    .FirstOrDefault()?.Item);
                // Unlike the check, stock is queried here without a cache: once per unit for each
                // category whose override has the setting off.
                foreach ((ProductCategory category, _) in categories.Select(it => WithCategoryProps(it, propsById))
                             .Where(it => IsAutoCostPriceOff(it, categoryId => HasStockProducts(categoryId, ouId))))
                {
                    // The Id is copied to a local so the deferred update uses this category's Id.
                    int categoryId = category.Id;
                    // Building the plan sends nothing. The update runs only when the action is
                    // invoked, and it sets AutoUpdateCostPrice to true for this unit's override
                    // alone.
                    plan.Add(new PlannedChange(
                        $"{unitName}: kategorien {category.DisplayName} ({category.Identifier}): 'Opdatér kostpris automatisk' fra → til",
                        () => categoryClient.UpdateProductCategory(new UpdateProductCategoryCommand
                        {
                            EntityId = categoryId,
                            ModelUpdates = new List<IModelUpdateContract<ProductCategory>>
                            {
                                new ChangeProductCategoryOverridablePropertiesUpdate { OrganizationalUnitId = ouId, AutoUpdateCostPrice = Optional.New(true) },
                            },
                        }).EnsureSuccess()));
                }
            }

            // Problems with unit names are passed along with the plan, so an unknown name is
            // reported even when other units are changed.
            return ApplyFinanceFix("Automatisk kostpris på produktkategorier", plan, problems, dryRun);
        }

        /// <summary>Whether the category holds stock products in the unit.</summary>
        private bool HasStockProducts(int categoryId, int ouId) =>
            _modelController.Resolve<IProductApiServiceClient>().GetProductsCount(new GetProductsCountRequest
            {
                Filter = new ProductFilterModel
                {
                    CategoryIds = Optional.New<IList<int>>(new List<int> { categoryId }),
                    IncludeKind = Optional.New(new[] { ProductKind.Stock }),
                },
                OrganizationalUnitId = Optional.ToOptional(ouId),
            }).UnwrapValue().GetValueOrDefault() > 0;
    }
}
