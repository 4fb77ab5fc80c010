/*
 * Single shared resolver mapping member names to snake_case, e.g. CreatedAt to created_at; private
 * constructor permits only Instance.
 */
using Newtonsoft.Json.Serialization;

namespace Qualara.Core.Contract.Json
{
    public class SnakeCaseContractResolver : DefaultContractResolver
    {
        public static readonly SnakeCaseContractResolver Instance = new SnakeCaseContractResolver();

        private SnakeCaseContractResolver()
        {
            NamingStrategy = new SnakeCaseNamingStrategy();
        }
    }
}
