/*
 * Request counting emails that match a required EmailFilter.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetEmailsCountRequest : IRequest
{
	public required EmailFilter Filter { get; set; }
}
