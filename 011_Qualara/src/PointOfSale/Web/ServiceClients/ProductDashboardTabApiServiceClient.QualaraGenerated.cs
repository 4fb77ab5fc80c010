/*
 * Forwards every product dashboard tab operation of the point-of-sale API to the shared
 * IHttpSender, with one async and one synchronous method per operation. Each pair sends its
 * command or request object with the segments "pos", "productDashboardTab" and a lower-camel
 * operation name. Both halves of a pair must carry the same strings and response type. Async
 * methods return the sender's task as it comes, while synchronous ones call Post, log any
 * exception as a warning and rethrow it. Queries and commands alike travel by POST, and the class
 * declares no fields of its own.
 */
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    /// <summary>
    /// Class to communicate with <see cref="PointOfSaleApi" />.  You should not use this class directly, instead use an impementation of <see cref="IProductDashboardTabApiServiceAsyncClient"/> or <see cref="IProductDashboardTabApiServiceClient"/>
    /// </summary>
    internal class ProductDashboardTabApiServiceClient : WebClient<IProductDashboardTabApiServiceAsyncClient>, IProductDashboardTabApiServiceAsyncClient, IProductDashboardTabApiServiceClient
	{
		#region Constructors

		/// <summary>
		/// All three dependencies are handed to the base, and the methods use its _httpSender and
		/// _log members, so this class has nothing else to set up.
		/// </summary>
		public ProductDashboardTabApiServiceClient(WebClientConfiguration config, 
			ILog<ProductDashboardTabApiServiceClient> log, 
			IHttpSender httpSender) 
			: base(config, log, httpSender)
		{}

		#endregion
        

        public override IProductDashboardTabApiServiceAsyncClient Service
        {
            // Returns the object itself, since it implements the async interface that the base
            // class's Service is typed to.
            get { return this; }
        }

        #region AddProductDashboardTabToInheritanceLevelsBelow

        public Task<Response<Unit>> AddProductDashboardTabToInheritanceLevelsBelowAsync(AddProductDashboardTabToInheritanceLevelsBelowCommand command)
        {
            // Like every async method here, this returns the sender's task to the caller. Nothing
            // in this class awaits it or logs its failure.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "productDashboardTab", "addProductDashboardTabToInheritanceLevelsBelow");

            task.ConfigureAwait(false);

            return task;
        }

	    /// <summary>
	    /// synchronous version of <see cref="AddProductDashboardTabToInheritanceLevelsBelowAsync"/>
	    /// </summary>
	    public Response<Unit> AddProductDashboardTabToInheritanceLevelsBelow(AddProductDashboardTabToInheritanceLevelsBelowCommand command)
        {
            try
            {
                // Blocking counterpart of the call above, with the same route strings. If one
                // method's strings change, the other must change too, or the two methods reach
                // different endpoints.
                var response = _httpSender.Post<Response<Unit>>(command, "pos", "productDashboardTab", "addProductDashboardTabToInheritanceLevelsBelow");

                return response;
            }
            catch (Exception e)
            {
                // e.ToString() puts the type, message, inner exceptions and stack trace into the
                // warning.
                _log.Warn(e.ToString());

                // The bare throw keeps the original stack trace, which throw e would reset to this
                // line.
                throw;
            }
        }

        #endregion

        #region ChangeProductDashboardTabOrder

        public Task<Response<Unit>> ChangeProductDashboardTabOrderAsync(ChangeProductDashboardTabOrderCommand command)
        {
            // The operation name is its own string literal, so renaming the C# method leaves the
            // request path as it is.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "productDashboardTab", "changeProductDashboardTabOrder");

            task.ConfigureAwait(false);

            return task;
        }

	    /// <summary>
	    /// synchronous version of <see cref="ChangeProductDashboardTabOrderAsync"/>
	    /// </summary>
	    public Response<Unit> ChangeProductDashboardTabOrder(ChangeProductDashboardTabOrderCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<Unit>>(command, "pos", "productDashboardTab", "changeProductDashboardTabOrder");

                return response;
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                // The exception is rethrown unchanged, so callers of
                // ChangeProductDashboardTabOrder must still handle the failure themselves.
                throw;
            }
        }

        #endregion

        #region CreateProductDashboardTab

        public Task<Response<int>> CreateProductDashboardTabAsync(CreateProductDashboardTabCommand command)
        {
            // Unlike the other commands, this one asks the sender for Response<int>, and the async
            // and sync versions must agree on that type.
            var task = _httpSender.PostAsync<Response<int>>(command, "pos", "productDashboardTab", "createProductDashboardTab");

            task.ConfigureAwait(false);

            return task;
        }

	    /// <summary>
	    /// synchronous version of <see cref="CreateProductDashboardTabAsync"/>
	    /// </summary>
	    public Response<int> CreateProductDashboardTab(CreateProductDashboardTabCommand command)
        {
            try
            {
                // A successful call returns whatever Response<int> the sender produced, and this
                // method adds no checks on it.
                var response = _httpSender.Post<Response<int>>(command, "pos", "productDashboardTab", "createProductDashboardTab");

                return response;
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }

        #endregion

        #region DeleteProductDashboardTab

        public Task<Response<Unit>> DeleteProductDashboardTabAsync(DeleteProductDashboardTabCommand command)
        {
            // Deletion is sent by POST as well, with the command as the payload and Unit as the
            // reply type, like the other commands that return nothing of their own.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "productDashboardTab", "deleteProductDashboardTab");

            task.ConfigureAwait(false);

            return task;
        }

	    /// <summary>
	    /// synchronous version of <see cref="DeleteProductDashboardTabAsync"/>
	    /// </summary>
	    public Response<Unit> DeleteProductDashboardTab(DeleteProductDashboardTabCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<Unit>>(command, "pos", "productDashboardTab", "deleteProductDashboardTab");

                return response;
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }

        #endregion

        #region GetProductDashboardTab

        public Task<Response<GetResult<ProductDashboardTab>>> GetProductDashboardTabAsync(GetProductDashboardTabRequest request)
        {
            // Although this is a read, it goes through PostAsync with the request object as the
            // payload, the same as the commands.
            var task = _httpSender.PostAsync<Response<GetResult<ProductDashboardTab>>>(request, "pos", "productDashboardTab", "getProductDashboardTab");

            task.ConfigureAwait(false);

            return task;
        }

	    /// <summary>
	    /// synchronous version of <see cref="GetProductDashboardTabAsync"/>
	    /// </summary>
	    public Response<GetResult<ProductDashboardTab>> GetProductDashboardTab(GetProductDashboardTabRequest request)
        {
            try
            {
                // Nothing here inspects the returned Response. A reply the sender returns without
                // throwing is passed on as it is.
                var response = _httpSender.Post<Response<GetResult<ProductDashboardTab>>>(request, "pos", "productDashboardTab", "getProductDashboardTab");

                return response;
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }

        #endregion

        #region GetProductDashboardTabBySystemName

        public Task<Response<GetResult<ProductDashboardTab>>> GetProductDashboardTabBySystemNameAsync(GetProductDashboardTabBySystemNameRequest request)
        {
            // Fetching one tab and fetching by system name share the reply type
            // GetResult<ProductDashboardTab>, so a caller can treat both results alike.
            var task = _httpSender.PostAsync<Response<GetResult<ProductDashboardTab>>>(request, "pos", "productDashboardTab", "getProductDashboardTabBySystemName");

            task.ConfigureAwait(false);

            return task;
        }

	    /// <summary>
	    /// synchronous version of <see cref="GetProductDashboardTabBySystemNameAsync"/>
	    /// </summary>
	    public Response<GetResult<ProductDashboardTab>> GetProductDashboardTabBySystemName(GetProductDashboardTabBySystemNameRequest request)
        {
            try
            {
                var response = _httpSender.Post<Response<GetResult<ProductDashboardTab>>>(request, "pos", "productDashboardTab", "getProductDashboardTabBySystemName");

                return response;
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }

        #endregion

        #region GetProductDashboardTabsByOrganizationUnit

        public Task<Response<GetResult<ListInheritanceRecordModel<ProductDashboardTab>>>> GetProductDashboardTabsByOrganizationUnitAsync(GetProductDashboardTabsByOrganizationUnitRequest request)
        {
            // The reply nests three levels: Response, then GetResult, then a
            // ListInheritanceRecordModel of tabs. The full generic type must match on both the
            // async and sync paths.
            var task = _httpSender.PostAsync<Response<GetResult<ListInheritanceRecordModel<ProductDashboardTab>>>>(request, "pos", "productDashboardTab", "getProductDashboardTabsByOrganizationUnit");

            task.ConfigureAwait(false);

            return task;
        }

	    /// <summary>
	    /// synchronous version of <see cref="GetProductDashboardTabsByOrganizationUnitAsync"/>
	    /// </summary>
	    public Response<GetResult<ListInheritanceRecordModel<ProductDashboardTab>>> GetProductDashboardTabsByOrganizationUnit(GetProductDashboardTabsByOrganizationUnitRequest request)
        {
            try
            {
                // Same route and nested type as the async method above, called synchronously.
                var response = _httpSender.Post<Response<GetResult<ListInheritanceRecordModel<ProductDashboardTab>>>>(request, "pos", "productDashboardTab", "getProductDashboardTabsByOrganizationUnit");

                return response;
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }

        #endregion

        #region GetProductReferences

        public Task<Response<IList<ProductDashboardTabProductReference>>> GetProductReferencesAsync(GetProductReferencesRequest request)
        {
            // The list comes back typed as IList<ProductDashboardTabProductReference>, while the
            // shortcut query below asks for a concrete List<string>.
            var task = _httpSender.PostAsync<Response<IList<ProductDashboardTabProductReference>>>(request, "pos", "productDashboardTab", "getProductReferences");

            task.ConfigureAwait(false);

            return task;
        }

	    /// <summary>
	    /// synchronous version of <see cref="GetProductReferencesAsync"/>
	    /// </summary>
	    public Response<IList<ProductDashboardTabProductReference>> GetProductReferences(GetProductReferencesRequest request)
        {
            try
            {
                var response = _httpSender.Post<Response<IList<ProductDashboardTabProductReference>>>(request, "pos", "productDashboardTab", "getProductReferences");

                return response;
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }

        #endregion

        #region GetUsedProductShortcuts

        public Task<Response<List<string>>> GetUsedProductShortcutsAsync(GetUsedProductShortcutsRequest request)
        {
            var task = _httpSender.PostAsync<Response<List<string>>>(request, "pos", "productDashboardTab", "getUsedProductShortcuts");

            task.ConfigureAwait(false);

            return task;
        }

	    /// <summary>
	    /// synchronous version of <see cref="GetUsedProductShortcutsAsync"/>
	    /// </summary>
	    public Response<List<string>> GetUsedProductShortcuts(GetUsedProductShortcutsRequest request)
        {
            try
            {
                // Synchronous read of the used shortcuts. The List<string> inside the Response is
                // returned without this method copying it.
                var response = _httpSender.Post<Response<List<string>>>(request, "pos", "productDashboardTab", "getUsedProductShortcuts");

                return response;
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }

        #endregion

        #region IsProductDashboardTabSystemNameUnique

        public Task<Response<bool>> IsProductDashboardTabSystemNameUniqueAsync(IsProductDashboardTabSystemNameUniqueRequest request)
        {
            // The uniqueness answer is a bool inside Response rather than the method's own return
            // value, so callers read it from the wrapper.
            var task = _httpSender.PostAsync<Response<bool>>(request, "pos", "productDashboardTab", "isProductDashboardTabSystemNameUnique");

            task.ConfigureAwait(false);

            return task;
        }

	    /// <summary>
	    /// synchronous version of <see cref="IsProductDashboardTabSystemNameUniqueAsync"/>
	    /// </summary>
	    public Response<bool> IsProductDashboardTabSystemNameUnique(IsProductDashboardTabSystemNameUniqueRequest request)
        {
            try
            {
                // Post runs on the calling thread, and the method returns only once the sender
                // returns or throws.
                var response = _httpSender.Post<Response<bool>>(request, "pos", "productDashboardTab", "isProductDashboardTabSystemNameUnique");

                return response;
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }

        #endregion

        #region ResetProductDashboardTabListToParentLevel

        public Task<Response<Unit>> ResetProductDashboardTabListToParentLevelAsync(ResetProductDashboardTabListToParentLevelCommand command)
        {
            // For a reset, the sender is given the command plus "pos", "productDashboardTab" and
            // "resetProductDashboardTabListToParentLevel", in that order. Every method here keeps
            // that order of segments.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "productDashboardTab", "resetProductDashboardTabListToParentLevel");

            task.ConfigureAwait(false);

            return task;
        }

	    /// <summary>
	    /// synchronous version of <see cref="ResetProductDashboardTabListToParentLevelAsync"/>
	    /// </summary>
	    public Response<Unit> ResetProductDashboardTabListToParentLevel(ResetProductDashboardTabListToParentLevelCommand command)
        {
            try
            {
                // Same command, segments and reply type as
                // ResetProductDashboardTabListToParentLevelAsync.
                var response = _httpSender.Post<Response<Unit>>(command, "pos", "productDashboardTab", "resetProductDashboardTabListToParentLevel");

                return response;
            }
            catch (Exception e)
            {
                // Failures are logged at Warn, and only on the synchronous path.
                _log.Warn(e.ToString());

                throw;
            }
        }

        #endregion

        #region UpdateProductDashboardTab

        public Task<Response<Unit>> UpdateProductDashboardTabAsync(UpdateProductDashboardTabCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "productDashboardTab", "updateProductDashboardTab");

            task.ConfigureAwait(false);

            return task;
        }

	    /// <summary>
	    /// synchronous version of <see cref="UpdateProductDashboardTabAsync"/>
	    /// </summary>
	    public Response<Unit> UpdateProductDashboardTab(UpdateProductDashboardTabCommand command)
        {
            try
            {
                // The last of the synchronous wrappers, which like the rest returns the sender's
                // result untouched when no exception occurs.
                var response = _httpSender.Post<Response<Unit>>(command, "pos", "productDashboardTab", "updateProductDashboardTab");

                return response;
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }

        #endregion
    }
}
