namespace Qualara.PointOfSale.OfflinePos.App.Online;

using System.Linq;
using System.Threading.Tasks;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.App;
using Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// The supplement sets a product is linked to, and how it uses them. Every
/// change is an update command on the product itself.
/// </summary>
public sealed class ProductSupplementSets(RegisterAccess access)
{
   /// <summary>
   /// The mode a product is under, plus its set links in display order.
   /// </summary>
   public async Task<ProductSupplementSetsData> LoadAsync(int productId)
   {
      // One session call covers the read, so the product is fetched and shaped under a single
      // request name for the session's error reporting.
      return await access.Session.CallAsync(async (clients) =>
      {
         // Only the supplement set links are loaded. An unknown id leaves the sequence empty, and
         // First then throws instead of returning empty data.
         Product product = (await clients.Resolve<IProductApiServiceAsyncClient>().GetProductsAsync(new GetProductsRequest
         {
            Ids = new List<int> { productId }.ToOptional<IList<int>>(),
            PropertiesToLoad = ProductProperties.SupplementSets.ToOptional()
         })).UnwrapValue().First().UnwrapValue();

         // A product with no links yields an empty list, not null. Rows follow the server's Order
         // field, so the editor shows the sets in their stored sequence.
         List<SupplementSetRow> rows = (product.SupplementSets ?? [])
            .OrderBy((ProductSupplementSetReference it) => it.Order)
            .Select((ProductSupplementSetReference it) => new SupplementSetRow(
               it.Id, it.SupplementSetId, it.SupplementSet?.DisplayName ?? $"#{it.SupplementSetId}"))
            .ToList();

         // The mode goes back unchanged with the rows, so the editor can show both from one load.
         return new ProductSupplementSetsData(product.UseSupplementsMode, rows);
      }, nameof(LoadAsync));
   }

   /// <summary>
   /// Every set in the catalogue, to link more of them.
   /// </summary>
   public async Task<IReadOnlyList<(int Id, string Name)>> AllAsync()
   {
      return await access.Session.CallAsync(async (clients) =>
      {
         // Only the first 100 sets are requested, so a larger catalogue is cut off at that point.
         var page = await clients.Resolve<IProductSupplementSetApiServiceAsyncClient>()
            .GetProductSupplementSetPageAsync(new GetProductSupplementSetPageRequest
            {
               Offset = 0,
               Count = 100,
               PropertiesToLoad = ProductSupplementSetProperties.Basic
            });

         // Names fall back from display name to system name to "#id", so every entry has a sort
         // key. Sorting on the text keeps the picker alphabetical whatever order the page arrives
         // in.
         return page.UnwrapValue().Entries
            .Select((ProductSupplementSet it) => (it.Id, it.DisplayName ?? it.SystemName ?? $"#{it.Id}"))
            .OrderBy((tuple) => tuple.Item2)
            .ToList();
      }, nameof(AllAsync));
   }

   /// <summary>
   /// How the product uses its supplement sets.
   /// </summary>
   public Task SetModeAsync(int productId, ProductUseSupplementsMode mode)
      => UpdateAsync(productId, new ChangeProductModelUpdate
      {
         UseProductSupplementsMode = mode.ToOptional()
      });

   /// <summary>
   /// Links a set to the product.
   /// </summary>
   public Task AddAsync(int productId, int setId)
      => UpdateAsync(productId, new AddProductSupplementSetReferenceModelUpdate
      {
         SupplementSetId = setId
      });

   /// <summary>
   /// Unlinks a set - by its reference id, as that is what the list knows it by.
   /// </summary>
   public Task RemoveAsync(int productId, int referenceId)
      => UpdateAsync(productId, new RemoveProductSupplementSetReferenceModelUpdate
      {
         ReferenceId = referenceId
      });

   /// <summary>
   /// Every change goes through here as one update command holding a single model update, so each
   /// call is applied on its own.
   /// </summary>
   private async Task UpdateAsync(int productId, IModelUpdateContract<ProductUpdateModel> update)
   {
      await access.Session.CallAsync(async (clients) =>
         (await clients.Resolve<IProductApiServiceAsyncClient>().UpdateProductAsync(new UpdateProductCommand
         {
            EntityId = productId,
            ModelUpdates = new List<IModelUpdateContract<ProductUpdateModel>> { update }
         })).UnwrapValue(), nameof(UpdateAsync));
   }
}
