namespace Qualara.Core.Contract.Requests
{
    using Qualara.Core.Contract.Api.Requests;

    /// <summary>
    /// Get heartbit request.
    /// </summary>
    public class GetHeartbitPeriodRequest : Request
    {
        /// <inheritdoc/>
        public override void Validate()
        {
        }
    }
}
