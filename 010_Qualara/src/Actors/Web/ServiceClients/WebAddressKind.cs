/*
 * Web address kinds Primary = 1 and Secondary = 2; 0 is unnamed.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Text.Json.Serialization;

namespace Qualara.Actors.Web.ServiceClients
{
    public enum WebAddressKind
    {
        Primary = 1,
        Secondary = 2,
    }
}
