/*
 * Communication choices start at NotSelected = 0, so an unset value reads as NotSelected.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Text.Json.Serialization;

namespace Qualara.Actors.Web.ServiceClients
{
    public enum PreferredCommunicationKind
    {
        NotSelected = 0,
        Phone = 1,
        Sms = 2,
        Email = 3,
        Invoice = 4,
    }
}
