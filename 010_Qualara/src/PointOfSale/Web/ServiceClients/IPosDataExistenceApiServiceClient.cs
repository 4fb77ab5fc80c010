/*
 * Declares the blocking check that returns a List of PosDataExistenceResult in a Response; the
 * async client interface builds on it.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IPosDataExistenceApiServiceClient
{
    [MustUseReturnValue]
    Response<List<PosDataExistenceResult>> CheckActorHasPosData(CheckActorHasPosDataRequest request);
}
