/*
 * Has the same fields as GetSettingValuesRequest, all required: category system name, level id and
 * setting names; only the request type differs.
 */
#nullable enable
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetSettingValuesOnlyRequest : IRequest
    {
        public required string CategorySystemName { get; set; }

        public required LevelId LevelId { get; set; }

        public required List<string> SettingSystemNames { get; set; }
    }
}
