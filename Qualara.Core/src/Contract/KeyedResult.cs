/*
 * Factory helpers for KeyedResult, which pairs a key with a result code and an optional value.
 * SuccessOrNotExists picks the code from whether a value is present. Failure validates its code
 * through GetResult's shared check, and ToKeyedResults turns each dictionary entry into a Success
 * result.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.Core.Contract
{
    public static class KeyedResult
    {
        [MustUseReturnValue]
        public static KeyedResult<TKey, TValue> Success<TKey, TValue>(TKey key, TValue value)
        {
            return new KeyedResult<TKey, TValue>(GetResultCode.Success, key, value);
        }

        /// <summary>
        /// Class overload: a null value gives NotExists and anything else gives Success; the key is
        /// kept either way.
        /// </summary>
        [MustUseReturnValue]
        public static KeyedResult<TKey, TValue> SuccessOrNotExists<TKey, TValue>(TKey key, TValue value) where TValue : class =>
            new KeyedResult<TKey, TValue>(value == null ? GetResultCode.NotExists : GetResultCode.Success, key, value);

        /// <summary>
        /// Struct overload: an empty nullable gives NotExists, and the result type stays TValue? so
        /// the value keeps HasValue.
        /// </summary>
        [MustUseReturnValue]
        public static KeyedResult<TKey, TValue?> SuccessOrNotExists<TKey, TValue>(TKey key, TValue? value) where TValue : struct =>
            new KeyedResult<TKey, TValue?>(!value.HasValue ? GetResultCode.NotExists : GetResultCode.Success, key, value);

        [MustUseReturnValue]
        public static KeyedResult<TKey, TValue> Failure<TKey, TValue>(GetResultCode code, TKey key)
        {
            GetResult.ValidateFailedGetResultCode(code);
            return new KeyedResult<TKey, TValue>(code, key, default(TValue));
        }

        /// <summary>
        /// Unlike Failure, this builds the NotExists result directly, without running the code
        /// check.
        /// </summary>
        [MustUseReturnValue]
        public static KeyedResult<TKey, TValue> NotExists<TKey, TValue>(TKey key)
        {
            return new KeyedResult<TKey, TValue>(GetResultCode.NotExists, key, default(TValue));
        }

        /// <summary>
        /// Every pair becomes Success, even one whose value is null.
        /// </summary>
        [MustUseReturnValue]
        public static List<KeyedResult<TKey, TValue>> ToKeyedResults<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
        {
            return dictionary.ToList(keyValue => Success(keyValue.Key, keyValue.Value));
        }
    }
}
