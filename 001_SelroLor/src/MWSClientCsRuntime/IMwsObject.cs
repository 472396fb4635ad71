using System;

namespace MWSClientCsRuntime {
  /**
   * Parent of all represented data types returned by MWS.
   * Inteface provides to un/marshalling methods for REST, SOAP and JSON.
   * 
   */
  public interface IMwsObject {

    void WriteTo( IMwsWriter w );

    /// <summary>
    /// ReadFragmentFrom is the only reading method; it pairs with WriteFragmentTo.
    /// </summary>
    void ReadFragmentFrom( IMwsReader r );

    void WriteFragmentTo( IMwsWriter w );

    System.String ToXML();

    System.String ToXMLFragment();
  }
}
