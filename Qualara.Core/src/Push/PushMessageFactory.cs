/*
 * Serializes a push payload to JSON and wraps the body in a push message under the payload's
 * message type. Bodies over a hard size limit are rejected and bodies over a softer limit are
 * logged as a warning. Both checks count characters of the serialized string, not bytes.
 */
using System;
using Qualara.Core.Contract.Api.Push;
using Qualara.Core.Contract.Json;
using Qualara.Core.Contract.Logging;

namespace Qualara.Core.Push
{
    public class PushMessageFactory
    {
        private const int MaxMessageSize = 2097152; // 2Mb according to documentation
        /// <summary>
        /// Bodies longer than this (100 × 1024 characters) are still sent, but a warning is logged
        /// with their opening text.
        /// </summary>
        private const int MessageWarningSize = 102400;
        private readonly IJsonService _jsonService;
        private readonly ILog<PushMessageFactory> _log;

        public PushMessageFactory(IJsonService jsonService, ILog<PushMessageFactory> log)
        {
            _jsonService = jsonService;
            _log = log;
        }

        public PushMessage Create(PushMessagePayload pushMessagePayload)
        {
            string messageBody = _jsonService.Serialize(pushMessagePayload);

            // The hard limit is checked first, so an oversized body throws without also logging
            // the warning.
            if (messageBody.Length > MaxMessageSize)
            {
                var message = $"Message {pushMessagePayload.MessageType}: size {messageBody.Length} exceeded max limit {MaxMessageSize}";
                // Only the first 5000 characters are logged, and any body past either limit is
                // longer than that.
                _log.Error(message + ". Message start: " + messageBody.Substring(0, 5000));
                throw new ArgumentException(message);
            }

            if (messageBody.Length > MessageWarningSize)
            {
                var message = $"Message {pushMessagePayload.MessageType}: size {messageBody.Length} exceeded warning limit {MessageWarningSize}. ";
                _log.Warn(message + "Message start: " + messageBody.Substring(0, 5000));
            }

            return PushMessage.Create(pushMessagePayload.MessageType, messageBody);
        }
    }
}
