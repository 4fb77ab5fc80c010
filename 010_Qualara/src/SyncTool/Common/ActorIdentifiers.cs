/*
 * Converts identifiers beginning with "+" to and from a "_"-prefixed form, and extends the actor
 * client with a lookup that tries both forms in one request. The lookup asks the server for the
 * requested identifiers plus their prefixed variants. It answers in the order of the original
 * request, preferring a successful direct hit, then a successful prefixed hit relabelled with the
 * asked key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.SyncTool.Common;

/// <summary>
/// Maps public identifiers such as "+49123456" to their legacy form, which carries a
/// leading "_", and back, and looks up actors under both forms.
/// </summary>
public static class ActorIdentifiers
{
	private const string LegacyPrefix = "_";

	public static string Legacy(string identifier)
	{
		if (string.IsNullOrEmpty(identifier) || identifier[0] != '+')
		{
			// Only identifiers starting with '+' have a legacy form; null tells callers there is
			// no variant to try.
			return null;
		}
		return "_" + identifier;
	}

	public static string Plain(string identifier)
	{
		if (identifier != null && identifier.Length > 1 && identifier.StartsWith("_+"))
		{
			// For example "_+49123" becomes "+49123", while "_abc" has no '+' after the prefix and
			// is returned unchanged.
			return identifier.Substring("_".Length);
		}
		return identifier;
	}

	/// <summary>
	/// Equivalent to GetActorsByIdentifiers(request) except that identifiers not found by the
	/// server are retried under their legacy form. Error answers are returned as-is.
	/// </summary>
	public static Response<IList<KeyedResult<string, Actor>>> GetActorsByIdentifiersCompat(this IActorApiServiceClient client, GetActorsByIdentifiersRequest request)
	{
		// Pairs each requested identifier with its legacy form and keeps only those that have one;
		// if none do, the request goes out unchanged.
		var tuples = request.Identifiers.Select((string it) => (Asked: it, Legacy: Legacy(it))).Where(((string Asked, string Legacy) it) => it.Legacy != null).ToList();
		if (tuples.Count == 0)
		{
			return client.GetActorsByIdentifiers(request);
		}
		var val = client.GetActorsByIdentifiers(new GetActorsByIdentifiersRequest
		{
			Identifiers = request.Identifiers.Concat(tuples.Select(((string Asked, string Legacy) it) => it.Legacy)).Distinct().ToList(),
			PropertiesToLoad = request.PropertiesToLoad,
			RoleSystemName = request.RoleSystemName
		});
		if (val.IsFailed)
		{
			return val;
		}
		// Keys match case-insensitively, and the first result wins for a repeated key, so
		// duplicate answers do not make ToDictionary throw.
		var byKey = val.UnwrapValue().GroupBy((KeyedResult<string, Actor> it) => it.Key, StringComparer.OrdinalIgnoreCase).ToDictionary((IGrouping<string, KeyedResult<string, Actor>> it) => it.Key, (IGrouping<string, KeyedResult<string, Actor>> it) => it.First(), StringComparer.OrdinalIgnoreCase);
		Dictionary<string, string> legacyOf = tuples.GroupBy((it) => it.Asked, StringComparer.OrdinalIgnoreCase).ToDictionary((IGrouping<string, (string Asked, string Legacy)> it) => it.Key, (IGrouping<string, (string Asked, string Legacy)> it) => it.First().Legacy, StringComparer.OrdinalIgnoreCase);
		return Response<IList<KeyedResult<string, Actor>>>.Create(new ErrorOrValue<IList<KeyedResult<string, Actor>>>((IList<KeyedResult<string, Actor>>)request.Identifiers.Select(delegate(string asked)
		{
			KeyedResult<string, Actor> result = byKey.GetValueOrDefault(asked);
			if (result?.ResultCode == GetResultCode.Success)
			{
				return result;
			}
			if (legacyOf.TryGetValue(asked, out var legacy))
			{
				KeyedResult<string, Actor> value = byKey.GetValueOrDefault(legacy);
				if (value?.ResultCode == GetResultCode.Success)
				{
					// A legacy hit is reported under the asked key: asking "+49123" and finding
					// "_+49123" yields a success keyed "+49123".
					return new KeyedResult<string, Actor>(GetResultCode.Success, asked, value.GetValueOrDefault());
				}
			}
			// When neither form succeeds, the server's own result is kept, or NotExists is
			// returned if the server sent nothing for that key.
			return result ?? new KeyedResult<string, Actor>(GetResultCode.NotExists, asked, null);
		}).ToList()));
	}
}
