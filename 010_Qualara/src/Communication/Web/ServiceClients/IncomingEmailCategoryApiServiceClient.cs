/*
 * Declares the caller-side contract for incoming email categories: create, read one, read all,
 * read a page, check system-name uniqueness, update and delete. Writes take Command types and
 * reads take Request types. Create returns CreateResult and delete a DeleteResultCode, while
 * update returns only Unit, so it reports nothing beyond the Response itself. The async interface
 * extends the synchronous one with a Task-returning twin per member.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Communication.Web.ServiceClients
{
    public interface IIncomingEmailCategoryApiServiceClient
    {
        [MustUseReturnValue]
        Response<CreateResult> CreateIncomingEmailCategory(CreateIncomingEmailCategoryCommand command);

        [MustUseReturnValue]
        Response<DeleteResultCode> DeleteIncomingEmailCategory(DeleteIncomingEmailCategoryCommand command);

        /// <summary>
        /// Returns the whole set in GetListResult, whereas GetIncomingEmailCategoryPage returns one
        /// page in its own paged type.
        /// </summary>
        [MustUseReturnValue]
        Response<GetListResult<IncomingEmailCategory>> GetAllIncomingEmailCategories(GetAllIncomingEmailCategoriesRequest request);

        [MustUseReturnValue]
        Response<GetResult<IncomingEmailCategory>> GetIncomingEmailCategory(GetIncomingEmailCategoryRequest request);

        [MustUseReturnValue]
        Response<IncomingEmailCategoryPagedResult> GetIncomingEmailCategoryPage(GetIncomingEmailCategoryPageRequest request);

        /// <summary>
        /// Answers with a plain bool inside Response. Nothing in this interface makes create or
        /// update call it, so a uniqueness check is up to the caller.
        /// </summary>
        [MustUseReturnValue]
        Response<bool> IsIncomingEmailCategorySystemNameUnique(IsIncomingEmailCategorySystemNameUniqueRequest request);

        [MustUseReturnValue]
        Response<Unit> UpdateIncomingEmailCategory(UpdateIncomingEmailCategoryCommand command);
    }

    public interface IIncomingEmailCategoryApiServiceAsyncClient : IIncomingEmailCategoryApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CreateResult>> CreateIncomingEmailCategoryAsync(CreateIncomingEmailCategoryCommand command);

        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeleteIncomingEmailCategoryAsync(DeleteIncomingEmailCategoryCommand command);

        [MustUseReturnValue]
        Task<Response<GetListResult<IncomingEmailCategory>>> GetAllIncomingEmailCategoriesAsync(GetAllIncomingEmailCategoriesRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<IncomingEmailCategory>>> GetIncomingEmailCategoryAsync(GetIncomingEmailCategoryRequest request);

        [MustUseReturnValue]
        Task<Response<IncomingEmailCategoryPagedResult>> GetIncomingEmailCategoryPageAsync(GetIncomingEmailCategoryPageRequest request);

        [MustUseReturnValue]
        Task<Response<bool>> IsIncomingEmailCategorySystemNameUniqueAsync(IsIncomingEmailCategorySystemNameUniqueRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateIncomingEmailCategoryAsync(UpdateIncomingEmailCategoryCommand command);
    }
}
