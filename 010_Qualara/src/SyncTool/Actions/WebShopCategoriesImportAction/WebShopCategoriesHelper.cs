/*
 * Keeps an in-memory copy of one web shop's category tree and creates or updates categories
 * through the web shop category API. LoadWebShopCategories must run first: it picks the target
 * shop and fills WebShopCategories with the root categories, then their descendants depth-first,
 * linking each child to its parent object. Later lookups by name read only that list.
 * CreateWebShopCategory appends each category it creates, so lookups later in the same run see it.
 */
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.WebShop.Web.ServiceClients;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.SyncTool.Actions.WebShopCategoriesImportAction
{
    public class WebShopCategoriesHelper
    {
        private readonly IWebshopApiServiceClient _webshopApiServiceClient;
        private readonly IWebshopCategoryApiServiceClient _webshopCategoryApiServiceClient;
        /// <summary>
        /// Fetched once, and a non-empty list is not reloaded.
        /// </summary>
        public IList<Webshop> WebShops { get; private set; } = new List<Webshop>();
        public IList<WebshopCategory> WebShopCategories { get; private set; } = new List<WebshopCategory>();

        public WebShopCategoriesHelper(IAppContainer appContainer, string webShopName, int organizationalUnitId)
        {
            WebShopName = webShopName;
            OrganizationalUnitId = organizationalUnitId;
            _webshopApiServiceClient = ((IQualaraAppContainer)appContainer).Resolve<IWebshopApiServiceClient>();
            _webshopCategoryApiServiceClient = ((IQualaraAppContainer)appContainer).Resolve<IWebshopCategoryApiServiceClient>();
        }

        public string WebShopName { get; }
        public int OrganizationalUnitId { get; }
        public int? WebShopId { get; private set; }

        public void LoadWebShopCategories()
        {
            if (!WebShops.Any())
            {
                WebShops = _webshopApiServiceClient.GetWebshopPage(new GetWebshopPageRequest{Properties = WebshopProperties.None}).UnwrapValue();
            }

            // With no name and exactly one shop, that shop is used. Otherwise the name must match
            // a shop exactly, and SingleOrDefault throws if several share it. No match leaves
            // WebShopId null.
            WebShopId = string.IsNullOrEmpty(WebShopName) && WebShops.Count() == 1 ? WebShops.First().Id : WebShops.SingleOrDefault(ws => ws.Name == WebShopName)?.Id;

            // Without a shop the category list stays as it was, and CreateWebShopCategory will
            // throw.
            if (WebShopId == null)
            {
                return;
            }

            WebShopCategories = _webshopCategoryApiServiceClient.GetRootWebshopCategories(new GetRootWebshopCategoriesRequest{WebshopId = WebShopId.Value}).UnwrapValue();

            // ToList takes a snapshot of the roots because GetChildCategories appends to
            // WebShopCategories, and changing a List while enumerating it throws
            // InvalidOperationException.
            foreach (var wsc in WebShopCategories.ToList())
            {
                GetChildCategories(wsc);
            }
        }

        /// <summary>
        /// Makes one API call per category and recurses down each branch, so each root is followed
        /// by its descendants in depth-first order.
        /// </summary>
        private void GetChildCategories(WebshopCategory webShopCategory)
        {
            var childCategories = _webshopCategoryApiServiceClient.GetChildWebshopCategories(new GetChildWebshopCategoriesRequest {ParentCategoryId = webShopCategory.Id}).UnwrapValue();

            foreach (var child in childCategories)
            {
                // Sets the in-memory parent link that GetDestinationIdentifier and
                // GetCategoryChildren read.
                child.Parent = webShopCategory;
                WebShopCategories.Add(child);
                GetChildCategories(child);
            }
        }

        internal void CreateWebShopCategory(OperationResult operationResult, int? parentId, ExternalWebShopCategory source, [CanBeNull] Inventory.Web.ServiceClients.SearchTag parentSearchTag)
        {
            if (WebShopId == null)
            {
                throw new Exception("WebShop cannot be found");
            }

             var updates = new List<IModelUpdateContract<WebshopCategory>>();

            // The given search tag is attached to the new category for this organizational unit.
            if (parentSearchTag != null)
            {
                updates.Add(new AddSearchTagUpdate
                {
                    OrganizationalUnitId = this.OrganizationalUnitId,
                    SearchTagIds = [parentSearchTag.Id],
                });
            }

            // A null description sends no SEO update, but an empty string is still sent.
            if (source.Description != null)
            {
                var descrNodate = new ChangeWebshopCategorySeoPropertiesUpdate
                {
                    Description = Optional.New(source.Description)
                };

                updates.Add(descrNodate);
            }

            var response = _webshopCategoryApiServiceClient.CreateWebshopCategory(new CreateWebshopCategoryCommand
            {
                WebshopId = WebShopId.Value,
                Name = source.Name,
                ParentCategoryId = parentId.HasValue ? Optional.New(parentId.Value) : null,
                ModelUpdates = updates
            });

            // On failure the error is recorded and nothing is added to the list.
            if (response.IsFailed)
            {
                operationResult.Add(response.Error);
            }
            else
            {
                var newId = response.UnwrapValue();

                WebshopCategory newWebShopCategory;
                // The API returns only the new Id, so the full category is read back. For a child
                // it comes from the parent's children, and for a root from the roots filtered to
                // that Id. Single throws if it is not there.
                if (parentId.HasValue)
                {
                    var childWebShopCategories = _webshopCategoryApiServiceClient.GetChildWebshopCategories(new GetChildWebshopCategoriesRequest {ParentCategoryId = parentId.Value}).UnwrapValue();

                    newWebShopCategory = childWebShopCategories.Single(cwc => cwc.Id == newId);

                    WebShopCategories.Add(newWebShopCategory);
                }
                else
                {
                    var ids = new[] { newId }.ToList();

                    var rootWebShopCategories = _webshopCategoryApiServiceClient.GetRootWebshopCategories(new GetRootWebshopCategoriesRequest
                    {
                        Ids = Optional.New((IList<int>)ids),
                        WebshopId = WebShopId.Value,
                    }).UnwrapValue();

                    newWebShopCategory = rootWebShopCategories.Single(rwc => rwc.Id == newId);

                    WebShopCategories.Add(newWebShopCategory);
                }
            }
        }

        public WebshopCategory GetCategory(string categoryName)
        {
            // Among same-named categories the lowest Id wins.
            return WebShopCategories.OrderBy(wsc => wsc.Id).FirstOrDefault(candidate => candidate.Name == categoryName);
        }

        public List<WebshopCategory> GetCategoryChildren(WebshopCategory category)
        {
            // Matches on the Parent links set while loading.
            return WebShopCategories.Where(cat => cat.Parent == category).ToList();
        }

        public WebshopCategory GetParent(string parentName)
        {
            WebshopCategory parent = null;
            // Scans from the highest Id down, so among same-named categories the highest Id wins.
            // With Shoes at Ids 4 and 9, Id 9 is returned. Returns null when no name matches.
            foreach (var wsc in WebShopCategories.OrderByDescending(wsc => wsc.Id))
            {
                if (wsc.Name == parentName)
                {
                    parent = wsc;
                    break;
                }
            }

            return parent;
        }

        public bool CheckParentHierarchy(WebshopCategory parentCategory, string parentName, OperationResult operationResult)
        {
            // Fails only when a parent name was given but not found. An empty name means a root
            // category and passes.
            if (parentCategory == null && !string.IsNullOrEmpty(parentName))
            {
                operationResult.Add(new Error(ErrorCode.NotExists, $"Cannot find parent {parentName}", ""));
                return false;
            }

            return true;
        }

        public void UpdateWebShopCategory(BaseModificationInfo modificationModel, ExternalWebShopCategory source, WebshopCategory destination, OperationResult operationResult)
        {
            var updates = new List<IModelUpdateContract<WebshopCategory>>();
            // Only a Description change produces an update entry; other modified fields add
            // nothing here.
            if (modificationModel.IsFieldModified("Description"))
            {
                updates.Add(new ChangeWebshopCategorySeoPropertiesUpdate
                {
                    Description = Optional.New(source.Description)
                });
            }

            var resp = _webshopCategoryApiServiceClient.UpdateWebshopCategory(new UpdateWebshopCategoryCommand
            {
                EntityId = destination.Id,
                ModelUpdates = updates
            });

            if (resp.IsFailed)
            {
                operationResult.Add(resp.Error);
            }
        }
    }
}
