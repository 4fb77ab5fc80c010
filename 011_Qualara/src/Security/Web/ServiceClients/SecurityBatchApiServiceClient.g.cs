using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Security.Web.ServiceClients
{
    internal partial class SecurityBatchApiServiceClient : WebClient<ISecurityBatchApiServiceAsyncClient>, ISecurityBatchApiServiceAsyncClient, ISecurityBatchApiServiceClient
    {       
        public SecurityBatchApiServiceClient(WebClientConfiguration config, ILog<SecurityBatchApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }        

        public override ISecurityBatchApiServiceAsyncClient Service { get { return this; } }

        public Task<Response<IList<SequenceResult>>> ExecuteBatchAsync(BatchCommand command)
        {
            var result = _httpSender.PostAsync<Response<IList<SequenceResult>>>(command, "security", "securityBatch", "executeBatch");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<IList<SequenceResult>> ExecuteBatch(BatchCommand command)
        {
            try
            {
                return _httpSender.Post<Response<IList<SequenceResult>>>(command, "security", "securityBatch", "executeBatch");
            }		        
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }    
    }
}
