/*
 * Holds five layout group names as string constants whose values equal their identifiers. Const
 * values are compiled into consuming assemblies, so changing one needs those callers rebuilt.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Text.Json.Serialization;

namespace Qualara.Actors.Web.ServiceClients
{
    public static class LayoutGroupNames
    {
        public const string ContactInfo = "ContactInfo";
        public const string EmployeeFields = "EmployeeFields";
        public const string Organization = "Organization";
        public const string OtherFields = "OtherFields";
        public const string PersonFields = "PersonFields";
    }
}
