namespace Qualara.Core.Workers
{
    using Qualara.Core.Contract.Api.Requests;

    /// <summary>
    /// Get background workers status request.
    /// </summary>
    public class GetBackgroundWorkersStatusRequest : Request
    {
        /// <inheritdoc/>
        public override void Validate()
        {
        }
    }
}
