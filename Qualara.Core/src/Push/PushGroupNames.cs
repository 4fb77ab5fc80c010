/*
 * Push group names; nameof makes each value equal its identifier, so Agent is "Agent".
 */
namespace Qualara.Core.Push
{
    public static class PushGroupNames
    {
        public const string Agent = nameof(Agent);

        public const string WebClient = nameof(WebClient);
    }
}
