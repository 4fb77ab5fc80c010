/*
 * Asks for setting values using two Optional-wrapped read-only lists, one mapping categories to
 * settings and one of levels; neither is required.
 */
#nullable enable
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetSettingValuesOnLevelsRequest : IRequest
    {
        public Optional<IReadOnlyList<CategoryToSettings>> CategoryAndSettings { get; set; }

        public Optional<IReadOnlyList<LevelId>> Levels { get; set; }
    }
}
