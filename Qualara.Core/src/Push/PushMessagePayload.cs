/*
 * Base for push payloads: each subclass supplies its message type, and JsonIgnore keeps that type
 * out of the serialized body.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;
using Newtonsoft.Json;

namespace Qualara.Core.Push
{
    public abstract class PushMessagePayload : IPushMessagePayload
    {
        [JsonIgnore]
        public string MessageType => GetMessageType();

        protected abstract string GetMessageType();
    }
}
