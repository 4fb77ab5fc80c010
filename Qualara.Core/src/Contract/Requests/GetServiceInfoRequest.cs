namespace Qualara.Core.Contract.Requests
{
    using Qualara.Core.Contract.Api.Requests;

    /// <summary>
    /// Get service info request.
    /// </summary>
    public class GetServiceInfoRequest : Request
    {
        /// <inheritdoc/>
        public override void Validate()
        {
        }
    }
}
