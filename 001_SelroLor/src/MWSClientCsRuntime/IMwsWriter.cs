using System;
using System.Collections.Generic;
using System.Xml;

namespace MWSClientCsRuntime {
  /*
   * Generic Interface to bind and convert MWS model objects into XML-data.
   * Since MWS is used to return data over a messaging protocol this interface
   * addresses how to wrap the model object data with the protocol
   * used by MWS.
   *  
   */
  public interface IMwsWriter {

    void Write( System.String name, object value );

    void WriteAttribute( System.String name, object value );

    void WriteList<T>( System.String name, System.Collections.Generic.ICollection<T> list );

    /// <summary>
    /// Like the shorter overload but with an explicit name for each list member.
    /// </summary>
    void WriteList<T>( System.String name, System.String memberName, System.Collections.Generic.ICollection<T> list );

    void WriteValue( object value );

    /// <summary>
    /// Writes a nested IMwsObject under a namespace; the other Write takes a plain value.
    /// </summary>
    void Write( System.String namespc, System.String name, IMwsObject mwsObject );

    void WriteAny( System.Collections.Generic.ICollection<XmlElement> elements );

    /// <summary>
    /// Each BeginObject is meant to be matched by EndObject with the same name.
    /// </summary>
    void BeginObject( System.String name );
    void EndObject( System.String name );

    /** Notifies writer that all content has been transfered to the writer.
        will eventuelly lead to transfer of aggregated
        informaton over the channel used by writer.
    */
    void close(  );
  }
}
