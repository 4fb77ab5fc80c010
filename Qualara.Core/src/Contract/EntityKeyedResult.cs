/*
 * Builds lists of keyed results from domain entities loaded for a request. Found entities become
 * Success entries keyed by their Id. Requested ids with no matching entity become NotExists
 * entries, so callers can tell absent ids apart from returned ones. MapKeyed converts such a list
 * to model types and keeps the failure codes. The CreateKeyedResultList overloads follow the order
 * of the requested keys by looking each one up in a dictionary.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Requests;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.Core.Contract
{
    public static class EntityKeyedResult
    {
        /// <summary>
        /// Создает список успешных значений. Если запрос был с параметрами со списком ids и запрашиваемые значения отсутствуют в базе,
        /// они включаются в качестве результата обработки со статусом NotExists.
        /// </summary>
        [MustUseReturnValue]
        public static IList<KeyedResult<int, TValue>> SuccessOrNotExists<TValue>(GetMetadataEntitiesRequestBase request,
            IList<TValue> values) where TValue : class, IDomainEntity
        {
            // Every loaded value is reported as Success under its own Id, in the order the values
            // were given.
            var keyedResults = values.Select(v => new KeyedResult<int, TValue>(GetResultCode.Success, v.Id, v)).ToList();

            // Without an explicit id list there is nothing to report as missing, so only the found
            // values are returned.
            if (request.Ids != null)
            {
                // Missing ids are the requested ids minus the excluded ids minus the ids already
                // found, and Except also drops duplicates. Example: Ids {1,2,3,3}, IdsToExclude
                // {2} and found {1} give one NotExists entry, for 3.
                var iDsToInclude = request.Ids.Value
                    .Except(request.IdsToExclude?.Value ?? new List<int>())
                    .Except(values.Select(a => a.Id));

                keyedResults.AddRange(iDsToInclude.Select(id => new KeyedResult<int, TValue>(GetResultCode.NotExists, id, null)));
            }

            return keyedResults;
        }

        /// <summary>
        /// Entries whose code is NotExists or ValidationFailed are carried over as failures with
        /// the same key and no value. Every other entry has its value passed through UnwrapValue
        /// and map, and a null mapping result becomes NotExists.
        /// </summary>
        [MustUseReturnValue]
        public static IList<KeyedResult<int, TModel>> MapKeyed<TEntity, TModel>(this IList<KeyedResult<int, TEntity>> entitiesKeyedResults,
                                                                 Func<TEntity, TModel> map) where TEntity : class, IDomainEntity where TModel : class =>
            entitiesKeyedResults.Select(x =>
                    new[] { GetResultCode.NotExists, GetResultCode.ValidationFailed }.Contains(x.ResultCode) ?
                    KeyedResult.Failure<int, TModel>(x.ResultCode, x.Key) :
                    KeyedResult.SuccessOrNotExists(x.Key, map(x.UnwrapValue())))
                .ToList();

        /// <summary>
        /// Produces one entry per key, in the order of keys, so duplicate keys yield duplicate
        /// entries. A key whose looked-up value is null becomes NotExists.
        /// </summary>
        [MustUseReturnValue]
        public static List<KeyedResult<TKey, TValue>> CreateKeyedResultList<TKey, TValue>(IReadOnlyList<TKey> keys, 
            Dictionary<TKey,TValue> valuesMap) where TValue : class
        {
            return keys.Select(id =>
                         KeyedResult.SuccessOrNotExists(id, valuesMap.GetOrDefault(id))).ToList();
        }

        [MustUseReturnValue]
        public static List<KeyedResult<int, TValue>> CreateKeyedResultList<TValue>(IReadOnlyList<int> ids, 
            IReadOnlyList<TValue> entities) where TValue : class, IDomainEntity
        {
            // ToDictionary throws if two entities share an Id, so the entities must be unique by
            // Id.
            var map = entities.ToDictionary(e => e.Id);
            return CreateKeyedResultList(ids, map);
        }
    }
}
