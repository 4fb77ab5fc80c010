/*
 * Declares no properties, so an instance carries nothing beyond its type.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetReminderSetupRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
}
