/*
 * A request type tells generic MWS client code its operation name, service path and response
 * class, and supplies hooks for header metadata and MwsException wrapping.
 */
using System;

namespace MWSClientCsRuntime {
  /**
   * 
   * Abstract model of an MWS request.
   * 
   */
  public interface IMwsRequestType<Response> where Response : IMwsObject {

    string OperationName
    {
      get ;
    }

    System.Type ResponseClass
    {
      get ;
    }

    string ServicePath
    {
      get ;
    }

    void SetResponseHeaderMetadata( IMwsObject response,MwsResponseHeaderMetadata rhmd );

    MwsException WrapException( System.Exception e );
  }
}
