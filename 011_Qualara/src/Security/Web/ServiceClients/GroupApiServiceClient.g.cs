using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Security.Web.ServiceClients
{
    internal partial class GroupApiServiceClient : WebClient<IGroupApiServiceAsyncClient>, IGroupApiServiceAsyncClient, IGroupApiServiceClient
    {       
        public GroupApiServiceClient(WebClientConfiguration config, ILog<GroupApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }        

        public override IGroupApiServiceAsyncClient Service { get { return this; } }

        public Task<Response<TrusteeReference>> CreateGroupAsync(CreateGroupCommand command)
        {
            var result = _httpSender.PostAsync<Response<TrusteeReference>>(command, "security", "group", "createGroup");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<TrusteeReference> CreateGroup(CreateGroupCommand command)
        {
            try
            {
                return _httpSender.Post<Response<TrusteeReference>>(command, "security", "group", "createGroup");
            }		        
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }    

        public Task<Response<DeleteResultCode>> DeleteGroupAsync(DeleteGroupCommand command)
        {
            var result = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "security", "group", "deleteGroup");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<DeleteResultCode> DeleteGroup(DeleteGroupCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "security", "group", "deleteGroup");
            }		        
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }    

        public Task<Response<Group>> GetGroupAsync(GetGroupRequest request)
        {
            var result = _httpSender.PostAsync<Response<Group>>(request, "security", "group", "getGroup");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<Group> GetGroup(GetGroupRequest request)
        {
            try
            {
                return _httpSender.Post<Response<Group>>(request, "security", "group", "getGroup");
            }		        
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }    

        public Task<Response<GroupPageResult>> GetGroupPageAsync(GetGroupPageRequest request)
        {
            var result = _httpSender.PostAsync<Response<GroupPageResult>>(request, "security", "group", "getGroupPage");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GroupPageResult> GetGroupPage(GetGroupPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GroupPageResult>>(request, "security", "group", "getGroupPage");
            }		        
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }    

        public Task<Response<IList<Group>>> GetGroupsAsync(GetGroupsRequest request)
        {
            var result = _httpSender.PostAsync<Response<IList<Group>>>(request, "security", "group", "getGroups");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<IList<Group>> GetGroups(GetGroupsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<Group>>>(request, "security", "group", "getGroups");
            }		        
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }    

        public Task<Response<GetResult<GroupUsage>>> GetGroupUsageAsync(GetGroupUsageRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<GroupUsage>>>(request, "security", "group", "getGroupUsage");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetResult<GroupUsage>> GetGroupUsage(GetGroupUsageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<GroupUsage>>>(request, "security", "group", "getGroupUsage");
            }		        
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }    

        public Task<Response<List<EntityDescriptor>>> LookupGroupsAsync(LookupGroupsRequest request)
        {
            var result = _httpSender.PostAsync<Response<List<EntityDescriptor>>>(request, "security", "group", "lookupGroups");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<List<EntityDescriptor>> LookupGroups(LookupGroupsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<EntityDescriptor>>>(request, "security", "group", "lookupGroups");
            }		        
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }    

        public Task<Response<TrusteeReference>> UpdateGroupAsync(UpdateGroupCommand command)
        {
            var result = _httpSender.PostAsync<Response<TrusteeReference>>(command, "security", "group", "updateGroup");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<TrusteeReference> UpdateGroup(UpdateGroupCommand command)
        {
            try
            {
                return _httpSender.Post<Response<TrusteeReference>>(command, "security", "group", "updateGroup");
            }		        
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }    
    }
}
