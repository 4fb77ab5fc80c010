/*
 * Help tag data: an Id and a SystemName key, plus a Description and a HelpPageUrl, all plain
 * settable strings or ints.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    /// <summary>
    /// The debugger shows each instance by its Id and SystemName.
    /// </summary>
    [DebuggerDisplay("HelpTag Id={Id} SystemName={SystemName}")]
    public class HelpTag
    {
        public string Description { get; set; }
        public string HelpPageUrl { get; set; }
        public int Id { get; set; }
        public string SystemName { get; set; }
    }
}
