/*
 * Has no members, so the request type alone says what is wanted.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;

public class GetLoginSecurityRequest : IRequest 
{
}
