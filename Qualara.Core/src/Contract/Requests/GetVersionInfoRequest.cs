namespace Qualara.Core.Contract.Requests
{
    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Data;

    /// <summary>
    /// Get version info request.
    /// </summary>
    [GlobalDatabaseContext]
    public class GetVersionInfoRequest : Request
    {
        /// <inheritdoc/>
        public override void Validate()
        {
        }
    }
}
