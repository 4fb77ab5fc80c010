/*
 * Declares a single query that lists all levels, with a blocking interface and an async interface
 * that extends it and adds the Task-returning twin.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Financial.Web.ServiceClients;

public interface ILevelApiServiceClient
{
    [MustUseReturnValue]
    Response<IList<Level>> GetAllLevels( GetAllLevelsRequest request );
}

public interface ILevelApiServiceAsyncClient : ILevelApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<IList<Level>>> GetAllLevelsAsync( GetAllLevelsRequest request );
}
