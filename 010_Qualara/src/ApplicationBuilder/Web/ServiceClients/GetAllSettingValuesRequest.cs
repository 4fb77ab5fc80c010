/*
 * Empty request type with no fields; only its type identifies the query.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetAllSettingValuesRequest : IRequest
    {
    }
}
