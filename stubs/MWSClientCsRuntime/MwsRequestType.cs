// Stand-in for the marketplace web-service runtime's part of a request type: one operation of a
// service, for MwsConnection.Call. The service client hands in its path, how its responses take
// the header data and how it wraps a failure.
using System;

namespace MWSClientCsRuntime
{
    public class MwsRequestType<TResponse> : IMwsRequestType<TResponse> where TResponse : IMwsObject
    {
        private readonly Action<TResponse, MwsResponseHeaderMetadata> _setMetadata;
        private readonly Func<Exception, MwsException> _wrapException;

        public MwsRequestType(string pServicePath, string pOperationName,
                              Action<TResponse, MwsResponseHeaderMetadata> pSetMetadata, Func<Exception, MwsException> pWrapException)
        {
            ServicePath = pServicePath;
            OperationName = pOperationName;
            _setMetadata = pSetMetadata;
            _wrapException = pWrapException;
        }

        public string OperationName { get; }

        public Type ResponseClass
        {
            get { return typeof(TResponse); }
        }

        public string ServicePath { get; }

        public void SetResponseHeaderMetadata(IMwsObject pResponse, MwsResponseHeaderMetadata pMetadata)
        {
            _setMetadata((TResponse)pResponse, pMetadata);
        }

        public MwsException WrapException(Exception pException)
        {
            return _wrapException(pException);
        }
    }
}
