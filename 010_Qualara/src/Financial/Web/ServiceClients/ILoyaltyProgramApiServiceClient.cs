/*
 * Declares the blocking client contract for creating, reading, updating and deleting loyalty
 * programs, plus checks on system name uniqueness and on active programs. Each method takes one
 * command or request object and returns a Response. Unit marks calls that return no data, and bool
 * answers the two yes-or-no checks.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface ILoyaltyProgramApiServiceClient
    {
        [MustUseReturnValue]
        Response<Unit> AddLoyaltyProgramToChildLevels(AddLoyaltyProgramToChildLevelsCommand command);

        [MustUseReturnValue]
        Response<bool> CheckActiveLoyaltyProgramsExist(CheckActiveLoyaltyProgramsExistRequest request);

        /// <summary>
        /// Returns an int from the create call, the only bare number among this contract's results.
        /// </summary>
        [MustUseReturnValue]
        Response<int> CreateLoyaltyProgram(CreateLoyaltyProgramCommand command);

        [MustUseReturnValue]
        Response<Unit> DeleteLoyaltyProgram(DeleteLoyaltyProgramCommand command);

        [MustUseReturnValue]
        Response<GetResult<LoyaltyProgram>> GetLoyaltyProgram(GetLoyaltyProgramRequest request);

        [MustUseReturnValue]
        Response<GetResult<ListInheritanceRecordModel<LoyaltyProgram>>> GetLoyaltyProgramsByOrganizationUnit(GetLoyaltyProgramsByOrganizationUnitRequest request);

        [MustUseReturnValue]
        Response<bool> IsLoyaltyProgramSystemNameUnique(IsLoyaltyProgramSystemNameUniqueRequest request);

        [MustUseReturnValue]
        Response<Unit> UpdateLoyaltyProgram(UpdateLoyaltyProgramCommand command);
    }
}
