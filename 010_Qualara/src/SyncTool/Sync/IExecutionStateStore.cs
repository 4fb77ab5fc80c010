/*
 * Stores each definition's run state between executions, keyed by definition identifier, tenant
 * and orgUnits. Dates, strings and entity ids take a further string key. Refresh tokens are keyed
 * only by tenant and user, so they are shared across definitions.
 */
using System;

namespace Qualara.SyncTool.Sync
{
  /// <summary>Keeps the state of a definition's runs between executions.</summary>
  public interface IExecutionStateStore
  {
    /// <summary>
    /// The sequence number has no extra key, so there is one int per combination of definition,
    /// tenant and orgUnits.
    /// </summary>
    int GetCurrentSequenceNo(string definitionIdentifier, string tenant, string orgUnits);

    void SetCurrentSequenceNo(string definitionIdentifier, string tenant, string orgUnits, int value);

    DateTimeOffset? GetDateTimeOffset(string definitionIdentifier, string tenant, string orgUnits, string key);

    void SetDateTimeOffset(string definitionIdentifier, string tenant, string orgUnits, string key, DateTimeOffset value);

    string GetString(string definitionIdentifier, string tenant, string orgUnits, string key);

    void SetString(string definitionIdentifier, string tenant, string orgUnits, string key, string value);

    int? GetEntityId(string definitionIdentifier, string tenant, string orgUnits, string key);

    void SetEntityId(string definitionIdentifier, string tenant, string orgUnits, string key, int value);

    string GetRefreshToken(string tenant, string user);

    void SetRefreshToken(string tenant, string user, string refreshToken);
  }
}
