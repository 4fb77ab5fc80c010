using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Qualara.Dmr.Web.ServiceClients
{    
}
