// Stand-in for the marketplace web-service runtime's MwsException and MwsResponseHeaderMetadata:
// an error answer of the service (or a failure to reach it), and the response's header data.
using System;

namespace MWSClientCsRuntime
{
    public class MwsResponseHeaderMetadata
    {
        public MwsResponseHeaderMetadata(string pRequestId, string pTimestamp)
        {
            RequestId = pRequestId;
            Timestamp = pTimestamp;
        }

        public string RequestId { get; }
        public string Timestamp { get; }
    }

    public class MwsException : Exception
    {
        public MwsException(int pStatusCode, string pMessage, string pErrorCode, string pErrorType, MwsResponseHeaderMetadata pMetadata)
            : base(pMessage)
        {
            StatusCode = pStatusCode;
            ErrorCode = pErrorCode;
            ErrorType = pErrorType;
            ResponseHeaderMetadata = pMetadata;
        }

        /// <summary>Wraps a failure; the service's own error data carry over from an MwsException.</summary>
        public MwsException(Exception pCause)
            : base(pCause.Message, pCause)
        {
            if (pCause is MwsException vMws)
            {
                StatusCode = vMws.StatusCode;
                ErrorCode = vMws.ErrorCode;
                ErrorType = vMws.ErrorType;
                ResponseHeaderMetadata = vMws.ResponseHeaderMetadata;
            }
        }

        public int StatusCode { get; }
        public string ErrorCode { get; }
        public string ErrorType { get; }
        public MwsResponseHeaderMetadata ResponseHeaderMetadata { get; }
    }
}
