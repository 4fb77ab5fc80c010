namespace Qualara.Core.Contract.Response
{
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    ///     Extensions methods for the <see cref="Response{TValue}"/>.
    /// </summary>
    public static class ResponseExtensions
    {
        /// <summary>
        ///     Wraps <see cref="Unit"/> into Success response. Usually used to respond
        ///     to commands that does not return anything.
        /// </summary>
        /// <param name="unit">Empty value.</param>
        /// <returns>Success response with empty value.</returns>
        [MustUseReturnValue]
        public static Response<Unit> ToSuccessResponse(this Unit unit) => Response.Success(unit);

        /// <summary>
        ///     Wraps given value into Success response.
        /// </summary>
        /// <param name="result">Value to wrap.</param>
        /// <typeparam name="T">Value type.</typeparam>
        /// <returns>Success response with value.</returns>
        [MustUseReturnValue]
        public static Response<T> ToSuccessResponse<T>(this T result) => Response.Success(result);

        /// <summary>
        ///     Wraps given value into Success response. Usually used to respond
        ///     to asynchronous commands.
        /// </summary>
        /// <param name="task">Task producing the value.</param>
        /// <typeparam name="T">Value type.</typeparam>
        /// <returns>Success response with value.</returns>
        [MustUseReturnValue]
        public static async Task<Response<T>> ToSuccessResponseAsync<T>(this Task<T> task) => (await task).ToSuccessResponse();

        /// <summary>
        ///     Wraps given model into Success response with value of <see cref="GetResult{TModel}" />
        /// </summary>
        /// <param name="model">Model to wrap.</param>
        /// <typeparam name="TModel">Model type.</typeparam>
        /// <returns>Success response with get result.</returns>
        [MustUseReturnValue]
        public static Response<GetResult<TModel>> ToSuccessGetResponse<TModel>(this TModel model) where TModel : class => Response.Success(model.ToGetResult());

        /// <summary>
        ///     Wraps given model into Success response with value of <see cref="GetResult{TModel}" />. Usually used when getting result of asynchrounous task.
        /// </summary>
        /// <param name="task">Task producing the model.</param>
        /// <typeparam name="TModel">Model type.</typeparam>
        /// <returns>Success response with get result.</returns>
        [MustUseReturnValue]
        public static async Task<Response<GetResult<TModel>>> ToSuccessGetResponseAsync<TModel>(this Task<TModel> task) where TModel : class => (await task).ToSuccessGetResponse();

        /// <summary>
        ///     Wraps given models into Success response.
        /// </summary>
        /// <param name="models">Models to wrap.</param>
        /// <typeparam name="TModel">Model type.</typeparam>
        /// <returns>Success response with list of models.</returns>
        [MustUseReturnValue]
        public static Response<IReadOnlyList<TModel>> ToSuccessListResponse<TModel>(this IEnumerable<TModel> models) => Response.Success<IReadOnlyList<TModel>>(models.ToList());

        /// <summary>
        ///     Wraps list object to success response of type IList.
        /// </summary>
        /// <typeparam name="T">Item type.</typeparam>
        /// <param name="result">List to wrap.</param>
        /// <returns>Success response with list.</returns>
        public static Response<IList<T>> ToSuccessResponseOfIList<T>(this List<T> result) => Response.Success(result.AsIList());

        /// <summary>
        ///     Wraps id to success response of type <see cref="CreateResult"/>.
        /// </summary>
        /// <param name="id">Id of the created entity.</param>
        /// <returns>Success response with create result.</returns>
        [MustUseReturnValue]
        public static Response<CreateResult> ToSuccessCreateResponse(this int id) => Response.Success(CreateResult.New(id));
    }
}
