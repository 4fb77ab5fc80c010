/*
 * Empty IRequest type: the request carries no parameters, only its type.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class GetAllRoleInfosRequest : IRequest { }
