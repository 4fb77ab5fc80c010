/*
 * Declares the awaitable client contract for loyalty programs. It extends
 * ILoyaltyProgramApiServiceClient, so any implementation must supply both the blocking methods and
 * these Task-returning ones. Each async member takes the same command or request type as its
 * blocking counterpart and yields the same Response payload inside a Task.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface ILoyaltyProgramApiServiceAsyncClient : ILoyaltyProgramApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<Unit>> AddLoyaltyProgramToChildLevelsAsync(AddLoyaltyProgramToChildLevelsCommand command);

        [MustUseReturnValue]
        Task<Response<bool>> CheckActiveLoyaltyProgramsExistAsync(CheckActiveLoyaltyProgramsExistRequest request);

        [MustUseReturnValue]
        Task<Response<int>> CreateLoyaltyProgramAsync(CreateLoyaltyProgramCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> DeleteLoyaltyProgramAsync(DeleteLoyaltyProgramCommand command);

        [MustUseReturnValue]
        Task<Response<GetResult<LoyaltyProgram>>> GetLoyaltyProgramAsync(GetLoyaltyProgramRequest request);

        /// <summary>
        /// The payload nests ListInheritanceRecordModel inside GetResult, so callers unwrap two
        /// layers to reach the LoyaltyProgram records.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<ListInheritanceRecordModel<LoyaltyProgram>>>> GetLoyaltyProgramsByOrganizationUnitAsync(GetLoyaltyProgramsByOrganizationUnitRequest request);

        [MustUseReturnValue]
        Task<Response<bool>> IsLoyaltyProgramSystemNameUniqueAsync(IsLoyaltyProgramSystemNameUniqueRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateLoyaltyProgramAsync(UpdateLoyaltyProgramCommand command);
    }
}
