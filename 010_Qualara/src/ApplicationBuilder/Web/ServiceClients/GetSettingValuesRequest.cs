/*
 * Asks for the values of the listed settings in one category at one level; each of the three
 * fields must be set in the initializer.
 */
#nullable enable
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetSettingValuesRequest : IRequest
    {
        public required string CategorySystemName { get; set; }

        public required LevelId LevelId { get; set; }

        public required List<string> SettingSystemNames { get; set; }
    }
}
