/*
 * Helpers that wrap a value in a GetResult carrying a GetResultCode. A null model maps to
 * NotExists and any other model to Success. Failure builds a result with a default value after
 * rejecting Success and undefined codes, and KeyedResult reuses that same check.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response.Result;
using System;
using System.Threading.Tasks;

namespace Qualara.Core.Contract
{
    public static class GetResult
    {
        [MustUseReturnValue]
        public static GetResult<TModel> ToGetResult<TModel>(this TModel model) where TModel : class =>
            new GetResult<TModel>(model == null ? GetResultCode.NotExists : GetResultCode.Success, model);

        /// <summary>
        /// Awaits the task and applies the same null-to-NotExists rule as ToGetResult, so a null
        /// awaited result yields NotExists here as well.
        /// </summary>
        [MustUseReturnValue]
        public static async Task<GetResult<TModel>> ToSuccessGetResultAsync<TModel>(this Task<TModel> task) where TModel : class =>
            (await task).ToGetResult();

        [MustUseReturnValue]
        public static async Task<GetResult<TModel>> ToGetResultAsync<TModel>(this Task<TModel> task) where TModel : class =>
            (await task).ToGetResult();

        /// <summary>
        /// Reports Success even when value is null, unlike ToGetResult.
        /// </summary>
        [MustUseReturnValue]
        public static GetResult<T> Success<T>(T value)
        {
            return new GetResult<T>(GetResultCode.Success, value);
        }

        [MustUseReturnValue]
        public static GetResult<T> Failure<T>(GetResultCode code)
        {
            ValidateFailedGetResultCode(code);

            return new GetResult<T>(code, default(T));
        }

        [MustUseReturnValue]
        public static GetResult<T> NotExists<T>()
        {
            return Failure<T>(GetResultCode.NotExists);
        }

        /// <summary>
        /// Throws ArgumentException for Success and for any number outside the defined
        /// GetResultCode members, such as a value cast from an int, so a failure result carries a
        /// defined failure code.
        /// </summary>
        internal static void ValidateFailedGetResultCode(GetResultCode code)
        {
            if (code == GetResultCode.Success || !Enum.IsDefined(typeof(GetResultCode), code))
                throw new ArgumentException(string.Format("{0} equals to {1} which is not supported", nameof(code), code));
        }
    }
}
