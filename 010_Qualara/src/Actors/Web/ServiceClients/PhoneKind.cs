/*
 * Phone kinds numbered 1 to 4, so the default 0 is unnamed.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Text.Json.Serialization;

namespace Qualara.Actors.Web.ServiceClients
{
    public enum PhoneKind
    {
        Home = 1,
        Office = 2,
        Sms = 3,
        Fax = 4,
    }
}
