/*
 * Passes fixed settings to the ExternalApiJsonService base: snake_case names, the ISO date
 * converter, ignored reference loops and DateTimeOffset date parsing; unlike JsonService it adds
 * no custom converter.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Qualara.Core.Contract.Json;

public class SnakeCaseJsonService : ExternalApiJsonService
{
    public SnakeCaseJsonService() : base(CreateSettings())
    {
    }

    private static JsonSerializerSettings CreateSettings() =>
        new JsonSerializerSettings()
        {
            ContractResolver = SnakeCaseContractResolver.Instance,
            Converters = { JsonService.GetDateTimeSettings() },
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            DateParseHandling = DateParseHandling.DateTimeOffset
        };
}
