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
    internal partial class MembershipApiServiceClient : WebClient<IMembershipApiServiceAsyncClient>, IMembershipApiServiceAsyncClient, IMembershipApiServiceClient
    {       
        public MembershipApiServiceClient(WebClientConfiguration config, ILog<MembershipApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }        

        public override IMembershipApiServiceAsyncClient Service { get { return this; } }

        public Task<Response<IReadOnlyList<int>>> GetGroupIdsAsync(GetGroupIdsRequest request)
        {
            var result = _httpSender.PostAsync<Response<IReadOnlyList<int>>>(request, "security", "membership", "getGroupIds");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<IReadOnlyList<int>> GetGroupIds(GetGroupIdsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<int>>>(request, "security", "membership", "getGroupIds");
            }		        
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }    

        public Task<Response<IReadOnlyList<Membership>>> GetGroupMembershipsAsync(GetGroupMembershipsRequest request)
        {
            var result = _httpSender.PostAsync<Response<IReadOnlyList<Membership>>>(request, "security", "membership", "getGroupMemberships");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<IReadOnlyList<Membership>> GetGroupMemberships(GetGroupMembershipsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<Membership>>>(request, "security", "membership", "getGroupMemberships");
            }		        
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }    

        public Task<Response<GroupMembershipsPagedResult>> GetGroupMembershipsPageAsync(GetGroupMembershipsPageRequest request)
        {
            var result = _httpSender.PostAsync<Response<GroupMembershipsPagedResult>>(request, "security", "membership", "getGroupMembershipsPage");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GroupMembershipsPagedResult> GetGroupMembershipsPage(GetGroupMembershipsPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GroupMembershipsPagedResult>>(request, "security", "membership", "getGroupMembershipsPage");
            }		        
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }    

        public Task<Response<GroupMembersPagedResult>> GetGroupMembersPageAsync(GetGroupMembersPageRequest request)
        {
            var result = _httpSender.PostAsync<Response<GroupMembersPagedResult>>(request, "security", "membership", "getGroupMembersPage");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GroupMembersPagedResult> GetGroupMembersPage(GetGroupMembersPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GroupMembersPagedResult>>(request, "security", "membership", "getGroupMembersPage");
            }		        
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }    

        public Task<Response<List<Membership>>> GetMembershipAsync(GetMembershipRequest request)
        {
            var result = _httpSender.PostAsync<Response<List<Membership>>>(request, "security", "membership", "getMembership");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<List<Membership>> GetMembership(GetMembershipRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<Membership>>>(request, "security", "membership", "getMembership");
            }		        
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }    

        public Task<Response<GetMembershipsPageResult>> GetMembershipsPageAsync(GetMembershipsPageRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetMembershipsPageResult>>(request, "security", "membership", "getMembershipsPage");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetMembershipsPageResult> GetMembershipsPage(GetMembershipsPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetMembershipsPageResult>>(request, "security", "membership", "getMembershipsPage");
            }		        
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }    

        public Task<Response<IReadOnlyList<OrganizationalUnitToGroupIdsResult>>> GetOrganizationalUnitToGroupIdsAsync(GetOrganizationalUnitToGroupIdsRequest request)
        {
            var result = _httpSender.PostAsync<Response<IReadOnlyList<OrganizationalUnitToGroupIdsResult>>>(request, "security", "membership", "getOrganizationalUnitToGroupIds");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<IReadOnlyList<OrganizationalUnitToGroupIdsResult>> GetOrganizationalUnitToGroupIds(GetOrganizationalUnitToGroupIdsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<OrganizationalUnitToGroupIdsResult>>>(request, "security", "membership", "getOrganizationalUnitToGroupIds");
            }		        
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }    

        public Task<Response<IReadOnlyList<Membership>>> GetTrusteeMembershipsAsync(GetTrusteeMembershipsRequest request)
        {
            var result = _httpSender.PostAsync<Response<IReadOnlyList<Membership>>>(request, "security", "membership", "getTrusteeMemberships");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<IReadOnlyList<Membership>> GetTrusteeMemberships(GetTrusteeMembershipsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<Membership>>>(request, "security", "membership", "getTrusteeMemberships");
            }		        
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }    

        public Task<Response<bool>> IsGroupMemberAsync(IsGroupMemberRequest request)
        {
            var result = _httpSender.PostAsync<Response<bool>>(request, "security", "membership", "isGroupMember");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<bool> IsGroupMember(IsGroupMemberRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "security", "membership", "isGroupMember");
            }		        
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }    

        public Task<Response<Unit>> UpdateMembershipAsync(UpdateMembershipCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command, "security", "membership", "updateMembership");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<Unit> UpdateMembership(UpdateMembershipCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "security", "membership", "updateMembership");
            }		        
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }    
    }
}
