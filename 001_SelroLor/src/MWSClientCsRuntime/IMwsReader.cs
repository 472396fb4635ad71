using System;
using System.Collections.Generic;
using System.Xml;

namespace MWSClientCsRuntime {
  /**
   * 
   * Generic Interface to bind MWS data model objects and XML-data.
   * 
   * Since MWS is used to return data over a messaging protocol this interface addresses how to
   * parse the latter contained within the MWS data model objects.
   * 
   * channel layer: MWS model object
   * messages layer: IMwsReader
   * 
   */
  public interface IMwsReader {

    /// <summary>
    /// These readers are generic; T sets the type the value is returned as.
    /// </summary>
    T ReadAttribute<T>( System.String name );

    T ReadValue<T>(  );

    T Read<T>( String name );

    List<T> ReadList<T>( String name, String memberName );

    /// <summary>
    /// The one-argument overload takes only the member name, without an enclosing name.
    /// </summary>
    List<T> ReadList<T>( String memberName );

    List<XmlElement> ReadAny(  );
  }
}
