/*
 * Carries a lookup's result code with its value. Only GetResultCode.Success counts as success:
 * UnwrapValue then returns the value, and otherwise throws an InvalidOperationException naming the
 * runtime type, T and the code, while GetValueOrDefault returns default(T) instead.
 */
using System;
using Qualara.Core.Contract.Api.Attributes;
using Newtonsoft.Json;

namespace Qualara.Core.Contract.Api.Response.Result;

[PublicModel]
[global::System.Diagnostics.DebuggerDisplay("GetResult: ResultCode={ResultCode} Value={Value}")]
public class GetResult<T>
{
    public GetResultCode ResultCode { get; private set; }
    public string EntityName => typeof(T).Name;

    /// <summary>
    /// Value is internal, so outside code reads it only through UnwrapValue or GetValueOrDefault,
    /// and JsonProperty still keeps it in JSON.
    /// </summary>
    [JsonProperty]
    internal T Value { get; private set; }

#pragma warning disable CS8618
    [JsonConstructor]
    public GetResult(GetResultCode code, T value)
#pragma warning restore CS8618
    {
        ResultCode = code;
        Value = value;
    }

    /// <summary>
    /// Virtual, so derived results can word the failure differently while UnwrapValue keeps calling
    /// it.
    /// </summary>
    public virtual void EnsureSuccess()
    {
        if (!IsSuccess())
            throw new InvalidOperationException($"{GetType().Name} of {typeof(T).Name}: {ResultCode}");
    }

    public bool IsSuccess()
    {
        return ResultCode == GetResultCode.Success;
    }

    public T UnwrapValue()
    {
        EnsureSuccess();
        return Value;
    }

    public T? GetValueOrDefault()
    {
        return ResultCode == GetResultCode.Success ? Value : default;
    }
}
