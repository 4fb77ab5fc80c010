/*
 * Async actor metadata contract extending IActorMetadataApiServiceClient. It applies a metadata
 * package body, reporting a bool, and reads permission type system names, either one as a string
 * or several as a List of strings, each wrapped in a Task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.Response;


	public interface IActorMetadataApiServiceAsyncClient : IActorMetadataApiServiceClient
	{

        [MustUseReturnValue]
        Task<Response<bool>> ApplyActorMetadataPackageBodyAsync(ApplyActorMetadataPackageBodyCommand command);

        [MustUseReturnValue]
        Task<Response<string>> GetPermissionTypeSystemNameAsync(GetPermissionTypeSystemNameRequest request);

        [MustUseReturnValue]
        Task<Response<List<String>>> GetPermissionTypeSystemNamesAsync(GetPermissionTypeSystemNamesRequest request);
    }
}
