/*
 * Extends GetResult with a Key carried alongside the code and value. The EnsureSuccess override
 * applies the same Success check but puts the key into the exception message, so UnwrapValue on a
 * failed item reports which key failed.
 */
using System;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.Response.Result;

[PublicModel]
[global::System.Diagnostics.DebuggerDisplay("KeyedResult: ResultCode={ResultCode} Key={Key} Value={Value}")]
public class KeyedResult<TKey,TValue> : GetResult<TValue>
{
    public TKey Key { get; }

    public KeyedResult(GetResultCode code, TKey key, TValue value) : base(code, value)
    {
        Key = key;
    }

    public override void EnsureSuccess()
    {
        if (ResultCode != GetResultCode.Success)
            throw new InvalidOperationException($"{GetType().Name} holds unsuccessful result code {ResultCode}. Value for item with {nameof(Key)}={Key} is unreachable");
    }
}
