/*
 * Declares the command messages the web shop client sends. Each class implements ICommand,
 * ICommandWithResult<T> or IModelUpdateContract<WebshopCategory>, and its members carry the ids,
 * settings or update lists the command needs. Members marked required must be set in the object
 * initializer, which the compiler enforces. Optional<T> members may be left out. The Remove*Update
 * classes are the entries that go into UpdateWebshopCategoryCommand.ModelUpdates.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;


namespace Qualara.WebShop.Web.ServiceClients
{
/// <summary>
/// The type argument ties this command to RegisterWebhooksResult, which reports a ResultKind and a
/// FailedTopics list.
/// </summary>
public class RegisterWebhooksCommand : ICommandWithResult<RegisterWebhooksResult>
{
        public required string WebhookReceiverHost { get; set; }
        public required int WebshopId { get; set; }
}


public class ReimportShopifyOrdersCommand : ICommand
{
        public required System.Collections.Generic.IList<int> RequisitionIds { get; set; }
}


public class ReimportWooSalesOrdersCommand : ICommandWithResult<Unit>
{
        public required System.Collections.Generic.List<int> SalesOrderProcessingStateIds { get; set; }
}


/// <summary>
/// Implementing IModelUpdateContract&lt;WebshopCategory&gt; lets an instance be added to
/// UpdateWebshopCategoryCommand.ModelUpdates; it carries one inventory category id, a list of
/// product ids and an organizational unit id.
/// </summary>
public class RemoveInventoryCategoryProductsUpdate : IModelUpdateContract<WebshopCategory>
{
        public required int InventoryCategoryId { get; set; }
        public required System.Collections.Generic.List<int> InventoryProductIds { get; set; }
        public required int OrganizationalUnitId { get; set; }
}


public class RemoveInventoryCategoryUpdate : IModelUpdateContract<WebshopCategory>
{
        public required int InventoryCategoryId { get; set; }
        public required int OrganizationalUnitId { get; set; }
}


public class RemoveManufacturersUpdate : IModelUpdateContract<WebshopCategory>
{
        public required System.Collections.Generic.List<int> ManufacturerIds { get; set; }
        public required int OrganizationalUnitId { get; set; }
}


public class RemoveSearchTagUpdate : IModelUpdateContract<WebshopCategory>
{
        public required int OrganizationalUnitId { get; set; }
        public required System.Collections.Generic.List<int> SearchTagIds { get; set; }
}


/// <summary>
/// The result reports two enums: a retry ResultKind and a CompletedResult of the sales order
/// processing.
/// </summary>
public class RetryFailedSalesOrderFlowCommand : ICommandWithResult<RetryFailedSalesOrderFlowResult>
{
        public required int SalesOrderProcessingStateId { get; set; }
}


/// <summary>
/// Each ShopifyLocationMappingItem pairs a Shopify location id string with an organizational unit
/// id for the webshop given by WebshopId.
/// </summary>
public class SaveShopifyLocationMappingsCommand : ICommand
{
        public required System.Collections.Generic.IList<ShopifyLocationMappingItem> Mappings { get; set; }
        public required int WebshopId { get; set; }
}


public class StartShopifySyncCommand : ICommand
{
        public required ShopifySyncRequisitionKind Kind { get; set; }
        public required int WebshopId { get; set; }
}


public class StartWooOrdersSyncCommand : ICommandWithResult<Unit>
{
        public Optional<System.DateTimeOffset?> AfterDate { get; set; }
}


public class StartWooProductsStockSyncCommand : ICommandWithResult<Unit>
{
        public required int WebshopId { get; set; }
}


/// <summary>
/// IgnorePreviousPackages is Optional&lt;bool&gt;, so it can be omitted, unlike the required
/// WebshopId; the StartWooSyncResult carries a SyncRequestId.
/// </summary>
public class StartWooSyncCommand : ICommandWithResult<StartWooSyncResult>
{
        public Optional<bool> IgnorePreviousPackages { get; set; }
        public required int WebshopId { get; set; }
}


public class SyncProductCommand : ICommandWithResult<WooProductSyncResult>
{
        public required int ProductId { get; set; }
        public required int WebshopId { get; set; }
}


/// <summary>
/// TestShopifyConfigurationResult declares nullable LocationFound and PublicationFound flags that
/// match the optional LocationShopifyId and PublicationShopifyId here.
/// </summary>
public class TestShopifyConfigurationCommand : ICommand
{
        public Optional<string> LocationShopifyId { get; set; }
        public Optional<string> PublicationShopifyId { get; set; }
        public required ShopifyConnectionSettings Settings { get; set; }
}


public class TestWooConnectionCommand : ICommand
{
        public required WooCommerceConnectionSettings Settings { get; set; }
}


/// <summary>
/// ModelUpdates starts as an empty list, so a command built without updates holds an empty list
/// rather than null; its entries are IModelUpdateContract&lt;WebshopCategory&gt; values such as the
/// Remove*Update classes above.
/// </summary>
public class UpdateWebshopCategoryCommand : ICommandWithResult<Unit>
{
        public required int EntityId { get; set; }
        public System.Collections.Generic.List<IModelUpdateContract<WebshopCategory>> ModelUpdates { get; set; } = new System.Collections.Generic.List<IModelUpdateContract<WebshopCategory>>();
}


public class UpdateWebshopCommand : ICommandWithResult<Unit>
{
        public required int EntityId { get; set; }
        public System.Collections.Generic.List<IModelUpdateContract<Webshop>> ModelUpdates { get; set; } = new System.Collections.Generic.List<IModelUpdateContract<Webshop>>();
}
}
