/*
 * Asks for the child setting levels under a parent level for a given type system name; Recursive
 * is the only field that is not required.
 */
#nullable enable
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetChildrenSettingLevelsRequest : IRequest
    {
        public required int ParentLevelId { get; set; }

        public Optional<bool> Recursive { get; set; }

        public required string TypeSystemName { get; set; }
    }
}
