/*
 * Single match returned by an actor pattern search.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// The debugger shows each instance by its Id, for example GetActorByPatternResult Id=42.
    /// </summary>
    [DebuggerDisplay("GetActorByPatternResult Id={Id}")]
    public class GetActorByPatternResult
    {
        public int Id { get; set; }

        public ActorEnabledState EnabledState { get; set; }
        
        public int CreatedInOuId { get; set; }

        public string DisplayValue { get; set; }
    }
}
