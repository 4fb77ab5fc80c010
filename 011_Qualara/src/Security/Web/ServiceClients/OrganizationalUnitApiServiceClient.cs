/*
 * Exposes the security service's organizational-unit operations as remote calls, each in two
 * forms. The async form returns the sender's task, and the blocking form posts the same payload
 * with the same three strings. Every method passes its command or request to the inherited
 * _httpSender with "security", "organizationalUnit" and an operation name. It gets back a Response
 * wrapper typed to that operation's result. Only the blocking forms add behaviour: an exception is
 * logged as a warning and rethrown. The class declares no fields of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// Internal, so code outside this assembly reaches it only through the async and blocking
/// interfaces. The base type is closed over the async interface, which is the type the Service
/// override below must return.
/// </summary>
internal class OrganizationalUnitApiServiceClient : WebClient<IOrganizationalUnitApiServiceAsyncClient>, IOrganizationalUnitApiServiceAsyncClient, IOrganizationalUnitApiServiceClient
{
    /// <summary>
    /// Does nothing itself: the configuration, a logger typed to this class and the HTTP sender all
    /// go to the base constructor. The _httpSender and _log fields used below are inherited from
    /// the base class.
    /// </summary>
    public OrganizationalUnitApiServiceClient(WebClientConfiguration config, ILog<OrganizationalUnitApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Returns the instance itself, so anything reaching the client through the base class's
    /// Service property runs these same methods.
    /// </summary>
    public override IOrganizationalUnitApiServiceAsyncClient Service => this;

    /// <summary>
    /// The operation name is the method name in camel case without Async, so
    /// ArchiveOrganizationalUnitAsync posts to "archiveOrganizationalUnit". A new operation must
    /// keep its async and blocking pair on identical strings. There is no try/catch here, so a
    /// failure reaches the awaiting caller without the warning the blocking form writes.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> ArchiveOrganizationalUnitAsync(ArchiveOrganizationalUnitCommand command) {
        Task<Qualara.Core.Contract.Api.Response.Response<Unit>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "security", "organizationalUnit", "archiveOrganizationalUnit");
        result.ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// Logs ex.ToString(), which includes the exception type, message and stack trace. The bare
    /// throw then lets callers catch the original exception with its stack intact. Only the
    /// exception is logged, never the command.
    /// </summary>
    public Qualara.Core.Contract.Api.Response.Response<Unit> ArchiveOrganizationalUnit(ArchiveOrganizationalUnitCommand command) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "security", "organizationalUnit", "archiveOrganizationalUnit");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Same shape as the archive pair, except that the response body is read as Response&lt;int&gt;
    /// rather than Response&lt;Unit&gt;.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<int>> CreateOrganizationalUnitAsync(CreateOrganizationalUnitCommand command) {
        Task<Qualara.Core.Contract.Api.Response.Response<int>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<int>>(command, "security", "organizationalUnit", "createOrganizationalUnit");
        result.ConfigureAwait(false);
        return result;
    }

    public Qualara.Core.Contract.Api.Response.Response<int> CreateOrganizationalUnit(CreateOrganizationalUnitCommand command) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<int>>(command, "security", "organizationalUnit", "createOrganizationalUnit");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Deserializes into the same Response&lt;IList&lt;OrganizationalUnit&gt;&gt; as
    /// GetOrganizationalUnits, but with its own request type and operation string, so the two calls
    /// are not interchangeable.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<IList<OrganizationalUnit>>> GetAccessibleOrganizationalUnitsAsync(GetAccessibleOrganizationalUnitsRequest request) {
        Task<Qualara.Core.Contract.Api.Response.Response<IList<OrganizationalUnit>>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<IList<OrganizationalUnit>>>(request, "security", "organizationalUnit", "getAccessibleOrganizationalUnits");
        result.ConfigureAwait(false);
        return result;
    }

    public Qualara.Core.Contract.Api.Response.Response<IList<OrganizationalUnit>> GetAccessibleOrganizationalUnits(GetAccessibleOrganizationalUnitsRequest request) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<IList<OrganizationalUnit>>>(request, "security", "organizationalUnit", "getAccessibleOrganizationalUnits");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Task<Qualara.Core.Contract.Api.Response.Response<IList<OrganizationalUnit>>> GetOrganizationalUnitsAsync(GetOrganizationalUnitsRequest request) {
        Task<Qualara.Core.Contract.Api.Response.Response<IList<OrganizationalUnit>>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<IList<OrganizationalUnit>>>(request, "security", "organizationalUnit", "getOrganizationalUnits");
        result.ConfigureAwait(false);
        return result;
    }

    public Qualara.Core.Contract.Api.Response.Response<IList<OrganizationalUnit>> GetOrganizationalUnits(GetOrganizationalUnitsRequest request) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<IList<OrganizationalUnit>>>(request, "security", "organizationalUnit", "getOrganizationalUnits");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// The one query here typed as IReadOnlyList, so callers get a result whose interface offers no
    /// Add or Remove, unlike the two IList queries above.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<IReadOnlyList<OrganizationalUnit>>> GetOrganizationalUnitsParentChainAsync(GetOrganizationalUnitsParentChainRequest request) {
        Task<Qualara.Core.Contract.Api.Response.Response<IReadOnlyList<OrganizationalUnit>>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<IReadOnlyList<OrganizationalUnit>>>(request, "security", "organizationalUnit", "getOrganizationalUnitsParentChain");
        result.ConfigureAwait(false);
        return result;
    }

    public Qualara.Core.Contract.Api.Response.Response<IReadOnlyList<OrganizationalUnit>> GetOrganizationalUnitsParentChain(GetOrganizationalUnitsParentChainRequest request) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<IReadOnlyList<OrganizationalUnit>>>(request, "security", "organizationalUnit", "getOrganizationalUnitsParentChain");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Read-only queries such as this one are posted too, with the request object handed to
    /// PostAsync exactly as the commands are.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<bool>> IsOrganizationalUnitDisplayNameUniqueAsync(IsOrganizationalUnitDisplayNameUniqueRequest request) {
        Task<Qualara.Core.Contract.Api.Response.Response<bool>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<bool>>(request, "security", "organizationalUnit", "isOrganizationalUnitDisplayNameUnique");
        result.ConfigureAwait(false);
        return result;
    }

    public Qualara.Core.Contract.Api.Response.Response<bool> IsOrganizationalUnitDisplayNameUnique(IsOrganizationalUnitDisplayNameUniqueRequest request) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<bool>>(request, "security", "organizationalUnit", "isOrganizationalUnitDisplayNameUnique");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> UpdateOrganizationalUnitAsync(UpdateOrganizationalUnitCommand command) {
        Task<Qualara.Core.Contract.Api.Response.Response<Unit>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "security", "organizationalUnit", "updateOrganizationalUnit");
        result.ConfigureAwait(false);
        return result;
    }

    public Qualara.Core.Contract.Api.Response.Response<Unit> UpdateOrganizationalUnit(UpdateOrganizationalUnitCommand command) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "security", "organizationalUnit", "updateOrganizationalUnit");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }
}
