/*
 * Synchronous actor metadata contract. Applying a package body yields a bool in the Response, and
 * the permission type name reads return either one string or a List of them.
 */
using System;
using System.Collections.Generic;

namespace Qualara.Actors.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.Response;


    public interface IActorMetadataApiServiceClient
	{

        [MustUseReturnValue]
        Response<bool> ApplyActorMetadataPackageBody(ApplyActorMetadataPackageBodyCommand command);


        [MustUseReturnValue]
        Response<string> GetPermissionTypeSystemName(GetPermissionTypeSystemNameRequest request);


        [MustUseReturnValue]
        Response<List<String>> GetPermissionTypeSystemNames(GetPermissionTypeSystemNamesRequest request);
    }
}
