/*
 * Composite key that pairs an int Id with a TypeSystemName string; the setting level commands use
 * it.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class LevelId
    {
        public int Id { get; set; }
        public string TypeSystemName { get; set; }
    }
}
