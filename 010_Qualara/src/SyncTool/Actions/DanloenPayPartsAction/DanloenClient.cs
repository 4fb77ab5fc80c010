/*
 * Wraps Danløn's OAuth token endpoint and GraphQL API in blocking calls over one shared
 * HttpClient. ExchangeCode and Refresh post a credential-bearing form through RequestToken and
 * return the tokens without keeping them, so the caller must hand the access token to
 * UseAccessToken before any query, because Execute throws without it. Every read and mutation
 * builds a query and variables, sends them through Execute, which returns the "data" node only
 * after checking both HTTP status and the GraphQL "errors" array, and then maps the nodes into
 * records, skipping null elements and defaulting missing optional fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace Qualara.SyncTool.Actions.DanloenPayPartsAction;

/// <summary>
/// Talks to Danløn's GraphQL API: token exchange and refresh plus
/// the reads and mutations the pay-parts sync needs.
/// </summary>
public class DanloenClient
{
	/// <summary>
	/// Shared by every instance, so the 60-second timeout covers all token and GraphQL calls, and
	/// per-request state such as the bearer token must go on the request, not on this client.
	/// </summary>
	private static readonly HttpClient Http = new()
	{
		Timeout = TimeSpan.FromSeconds(60)
	};

	private readonly DanloenEndpoints _endpoints;
	private readonly string _clientId;
	private readonly string _clientSecret;
	/// <summary>
	/// Null until UseAccessToken is called; the token methods never set it.
	/// </summary>
	private string? _accessToken;

	public DanloenClient(DanloenEndpoints endpoints, string clientId, string clientSecret)
	{
		_endpoints = endpoints;
		_clientId = clientId;
		_clientSecret = clientSecret;
	}

	/// <summary>
	/// Exchanges the authorization code received on redirect_uri for tokens.
	/// </summary>
	public DanloenTokens ExchangeCode(string code, string redirectUri, CancellationToken cancellationToken)
	{
		// RequestToken adds client_id and client_secret to this dictionary before posting.
		return RequestToken(
			new Dictionary<string, string>
			{
				["grant_type"] = "authorization_code",
				["code"] = code,
				["redirect_uri"] = redirectUri
			},
			cancellationToken);
	}

	/// <summary>
	/// Trades a refresh token for a fresh access/refresh pair. Throws
	/// <see cref="DanloenRefreshTokenRejectedException"/> when Danløn no
	/// longer accepts the refresh token.
	/// </summary>
	public DanloenTokens Refresh(string refreshToken, CancellationToken cancellationToken)
	{
		return RequestToken(
			new Dictionary<string, string>
			{
				["grant_type"] = "refresh_token",
				["refresh_token"] = refreshToken
			},
			cancellationToken);
	}

	/// <summary>
	/// Replaces the token for every later Execute on this instance; after a Refresh the new
	/// AccessToken must be passed here again, or calls keep using the old one.
	/// </summary>
	public void UseAccessToken(string accessToken)
	{
		_accessToken = accessToken;
	}

	/// <summary>
	/// Resolves the company of the connection.
	/// </summary>
	public string GetCurrentCompanyId(CancellationToken cancellationToken)
	{
		const string query = "query { currentCompany { id } }";
		var data = Execute(query, variables: null, cancellationToken);
		// A missing currentCompany or id throws rather than returning null.
		return data["currentCompany"]?["id"]?.GetValue<string>()
			?? throw new InvalidOperationException("Danløn returned no current company for the connection.");
	}

	public IList<DanloenEmployee> GetEmployees(string companyId, CancellationToken cancellationToken)
	{
		const string query = """
			query($companyId: ID!) {
				companiesExt(input: { companyIds: [$companyId] }) {
					companies { id employees(input: { employeeIds: [] }) { employees { id active name email } } }
				}
			}
			""";

		var data = Execute(
			query,
			new JsonObject { ["companyId"] = companyId },
			cancellationToken);

		// The response may list several companies; only the entry whose id equals companyId is
		// used, and no match or a missing path gives an empty list rather than an error.
		var employees = data["companiesExt"]?["companies"]?.AsArray()
			.FirstOrDefault(it => it?["id"]?.GetValue<string>() == companyId)?["employees"]?["employees"]?.AsArray()
			?? [];

		// An element without id throws; a missing active becomes false and a missing name becomes
		// "".
		return employees
			.Where(it => it != null)
			.Select(it => new DanloenEmployee(
				it!["id"]!.GetValue<string>(),
				it!["active"]?.GetValue<bool>() ?? false,
				it!["name"]?.GetValue<string>() ?? "",
				it!["email"]?.GetValue<string>()))
			.ToList();
	}

	public IList<DanloenPayPartMeta> GetPayPartsMeta(CancellationToken cancellationToken)
	{
		const string query = "query { payPartsMeta { payPartsMeta { code description unitsAllowed } } }";

		var data = Execute(query, variables: null, cancellationToken);
		// A missing path gives an empty list; below, code is required while description defaults
		// to "" and unitsAllowed to false.
		var meta = data["payPartsMeta"]?["payPartsMeta"]?.AsArray() ?? [];

		return meta
			.Where(it => it != null)
			.Select(it => new DanloenPayPartMeta(
				it!["code"]!.GetValue<string>(),
				it!["description"]?.GetValue<string>() ?? "",
				it!["unitsAllowed"]?.GetValue<bool>() ?? false))
			.ToList();
	}

	public IList<DanloenPayPart> GetPayParts(string companyId, CancellationToken cancellationToken)
	{
		const string query = """
			query($companyId: ID!) {
				payParts(input: { companyId: $companyId }) { payParts { id code units employee { id } } }
			}
			""";

		var data = Execute(
			query,
			new JsonObject { ["companyId"] = companyId },
			cancellationToken);

		var payParts = data["payParts"]?["payParts"]?.AsArray()
			?? [];

		// Units is read only when the node is a JSON value, so "units": 5 gives 5 while null or
		// absent units give null; a missing employee id or code becomes "".
		return payParts
			.Where(it => it != null)
			.Select(it => new DanloenPayPart(
				it!["id"]!.GetValue<string>(),
				it!["employee"]?["id"]?.GetValue<string>() ?? "",
				it!["code"]?.GetValue<string>() ?? "",
				it!["units"] is JsonValue units ? units.GetValue<int>() : null))
			.ToList();
	}

	public IList<string> DeletePayParts(string companyId, IList<string> payPartIds, CancellationToken cancellationToken)
	{
		const string query = """
			mutation($companyId: ID!, $ids: [ID!]) {
				deletePayParts(input: { companyId: $companyId, payPartIds: $ids }) { deletedIds }
			}
			""";

		var data = Execute(
			query,
			new JsonObject
			{
				["companyId"] = companyId,
				["ids"] = new JsonArray(payPartIds.Select(it => (JsonNode?)JsonValue.Create(it)).ToArray())
			},
			cancellationToken);

		// Returns the ids Danløn reports as deleted, which may be fewer than requested; an absent
		// list gives an empty result.
		var deletedIds = data["deletePayParts"]?["deletedIds"]?.AsArray()
			?? [];

		return deletedIds
			.Where(it => it != null)
			.Select(it => it!.GetValue<string>())
			.ToList();
	}

	public IList<string> CreatePayParts(string companyId, IList<DanloenPayPartInput> payParts, CancellationToken cancellationToken)
	{
		const string query = """
			mutation($companyId: ID!, $payParts: [CreatePayPartExtInput!]!) {
				createPayParts(input: { companyId: $companyId, payParts: $payParts }) { createdPayParts { id } }
			}
			""";

		// Each input becomes an object with employeeId, code and units; units is always sent as an
		// integer.
		var mutationPayParts = new JsonArray(payParts.Select(it => (JsonNode)new JsonObject
		{
			["employeeId"] = it.EmployeeId,
			["code"] = it.Code,
			["units"] = it.Units
		}).ToArray());

		var data = Execute(
			query,
			new JsonObject
			{
				["companyId"] = companyId,
				["payParts"] = mutationPayParts
			},
			cancellationToken);

		var createdPayParts = data["createPayParts"]?["createdPayParts"]?.AsArray();

		// Ids come back in response order; no createdPayParts gives an empty list, while an entry
		// without id throws.
		return createdPayParts?
			.Where(it => it != null)
			.Select(it => it!["id"]!.GetValue<string>())
			.ToList() ?? [];
	}

	/// <summary>
	/// Adds the credentials to the caller's dictionary, posts it form-encoded and blocks until the
	/// body is read.
	/// </summary>
	private DanloenTokens RequestToken(Dictionary<string, string> form, CancellationToken cancellationToken)
	{
		form["client_id"] = _clientId;
		form["client_secret"] = _clientSecret;

		using var request = new HttpRequestMessage(HttpMethod.Post, _endpoints.TokenUrl)
		{
			Content = new FormUrlEncodedContent(form)
		};

		using var response = Http.Send(request, cancellationToken);
		string body = response.Content.ReadAsStringAsync(cancellationToken).GetAwaiter().GetResult();

		if (!response.IsSuccessStatusCode)
		{
			// Any failed request whose body contains "invalid_grant" (ordinal, case-sensitive),
			// including a code exchange, becomes DanloenRefreshTokenRejectedException; every other
			// failure is an InvalidOperationException carrying status and body.
			if (body.Contains("invalid_grant", StringComparison.Ordinal))
			{
				throw new DanloenRefreshTokenRejectedException("Danløn rejected the token request: " + body);
			}

			throw new InvalidOperationException($"Danløn token request failed ({(int)response.StatusCode}): {body}");
		}

		var json = JsonNode.Parse(body)!;

		string? newAccessToken = json["access_token"]?.GetValue<string>()
			?? throw new InvalidOperationException("Danløn token response contained no access_token.");

		// An absent refresh_token gives a null RefreshToken.
		return new DanloenTokens(newAccessToken, json["refresh_token"]?.GetValue<string>());
	}

	/// <summary>
	/// Sends one GraphQL request. Danløn can answer 200 with an "errors"
	/// array, which must not count as success, so both shapes are handled.
	/// </summary>
	private JsonNode Execute(string query, JsonObject? variables, CancellationToken cancellationToken)
	{
		if (_accessToken == null)
		{
			throw new InvalidOperationException("No Danløn access token; call UseAccessToken first.");
		}

		var body = new JsonObject { ["query"] = query };

		// Parameterless queries send only "query", with no "variables" key.
		if (variables != null)
		{
			body["variables"] = variables;
		}

		using var request = new HttpRequestMessage(HttpMethod.Post, _endpoints.GraphQlUrl);
		// Set per request because the HttpClient is shared across instances.
		request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _accessToken);
		request.Content = new StringContent(body.ToJsonString(), Encoding.UTF8, "application/json");

		using var response = Http.Send(request, cancellationToken);
		string responseBody = response.Content.ReadAsStringAsync(cancellationToken).GetAwaiter().GetResult();

		// Only transport-level failures stop here; a 200 can still carry GraphQL errors, checked
		// below.
		if (!response.IsSuccessStatusCode)
		{
			throw new InvalidOperationException($"Danløn API call failed ({(int)response.StatusCode}): {responseBody}");
		}

		var json = JsonNode.Parse(responseBody)!;
		// Only a non-empty errors array fails the call, so a response with both data and errors
		// throws; an empty or absent array falls through.
		if (json["errors"] is JsonArray { Count: > 0 } errors)
		{
			throw new InvalidOperationException("Danløn API returned errors: " + errors.ToJsonString(new System.Text.Json.JsonSerializerOptions { WriteIndented = false }));
		}

		// A missing or JSON-null data node throws with the raw body.
		return json["data"]
			?? throw new InvalidOperationException("Danløn API returned no data: " + responseBody);
	}
}
