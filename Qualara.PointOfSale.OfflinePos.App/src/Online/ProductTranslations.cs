namespace Qualara.PointOfSale.OfflinePos.App.Online;

using System.Linq;
using System.Threading.Tasks;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.App;
using Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// One culture's translation of the product name and description.
/// </summary>
public sealed record ProductTranslation(
   string CultureName,
   string Language,
   string? Name,
   string? Description);

/// <summary>
/// Per-culture name and description. The server keys them by ou, and every
/// translation read or written here is the one of ou -1.
/// </summary>
public sealed class ProductTranslations(RegisterAccess access)
{
   /// <summary>
   /// Translations are read and written only for this unit. Values stored under other units are
   /// ignored by ListAsync and left alone by SaveAsync.
   /// </summary>
   private const int RootUnit = -1;

   /// <summary>
   /// Every active, non-default culture with its current translation - null
   /// where a culture has none yet.
   /// </summary>
   public async Task<IReadOnlyList<ProductTranslation>> ListAsync(int productId)
   {
      return await access.Session.CallAsync(async (clients) =>
      {
         // Only active cultures are fetched, so inactive ones never get a row even if a
         // translation exists for them.
         IList<Culture> cultures = (await clients.Resolve<ICultureApiServiceAsyncClient>()
            .GetCulturesAsync(new GetCulturesRequest
            {
               IsActive = BoolFilterOptions.Yes.ToOptional()
            })).UnwrapValue();

         // This loads the resources alone. An unknown product id makes First throw.
         Product product = (await clients.Resolve<IProductApiServiceAsyncClient>().GetProductsAsync(new GetProductsRequest
         {
            Ids = new List<int> { productId }.ToOptional<IList<int>>(),
            PropertiesToLoad = ProductProperties.LocalizationResources.ToOptional()
         })).UnwrapValue().First().UnwrapValue();

         // The default culture is skipped because it holds the base text, not a translation. A
         // culture without a root-unit value gets null, which the editor shows as empty.
         return cultures
            .Where((Culture it) => !it.IsDefault)
            .OrderBy((Culture it) => it.DisplayName)
            .Select((Culture it) => new ProductTranslation(
               it.CultureName,
               it.DisplayName ?? it.CultureName,
               product.DisplayNameResources?.FirstOrDefault(
                  (ProductDisplayNameResource name) => name.CultureName == it.CultureName && name.OuId == RootUnit)?.LocalizedValue,
               product.DescriptionResources?.FirstOrDefault(
                  (ProductDescriptionResource text) => text.CultureName == it.CultureName && text.OuId == RootUnit)?.LocalizedValue))
            .ToList();
      }, nameof(ListAsync));
   }

   /// <summary>
   /// Sets or clears one culture's translation; a blank name or description
   /// clears that text.
   /// </summary>
   public async Task SaveAsync(int productId, string cultureName, string? name, string? description)
   {
      // Both texts are always sent, so saving with one field blank clears it instead of keeping
      // the old value. For example, "  Tea " is stored as "Tea", and "   " removes the
      // translation.
      List<IModelUpdateContract<ProductUpdateModel>> updates = new()
      {
         string.IsNullOrWhiteSpace(name)
            ? new ClearProductDisplayNameResourceUpdate { CultureName = cultureName, OuId = RootUnit }
            : new SetProductDisplayNameResourceUpdate { CultureName = cultureName, OuId = RootUnit, LocalizedValue = name.Trim() },

         string.IsNullOrWhiteSpace(description)
            ? new ClearProductDescriptionResourceUpdate { CultureName = cultureName, OuId = RootUnit }
            : new SetProductDescriptionResourceUpdate { CultureName = cultureName, OuId = RootUnit, LocalizedValue = description.Trim() }
      };

      // Both updates go out in one command, so the name and the description are saved together.
      await access.Session.CallAsync(async (clients) =>
         (await clients.Resolve<IProductApiServiceAsyncClient>().UpdateProductAsync(new UpdateProductCommand
         {
            EntityId = productId,
            ModelUpdates = updates
         })).UnwrapValue(), nameof(SaveAsync));
   }
}
