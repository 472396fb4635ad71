namespace MWSClientCsRuntime {
  /**
   * A call to MWS. Holds parameters and returns a response object. Abstracts away any communication probolems.
   * 
   */
  public interface IMwsCall : IMwsWriter {

    /// <summary>
    /// Returns a reader over the response to this call's parameters.
    /// </summary>
    IMwsReader invoke(  );

    MwsResponseHeaderMetadata GetResponseMetadataHeader(  );

  }
}
