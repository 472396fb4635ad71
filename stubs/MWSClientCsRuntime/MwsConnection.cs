// Stand-in for the marketplace web-service runtime's connection and call: posts an operation's
// parameters, signed with the secret key (HMAC-SHA256, signature version 2), to the service URL
// that the client's configuration holds, and reads the XML that comes back into the response
// class. An error answer becomes an MwsException.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace MWSClientCsRuntime
{
    public class MwsConnection
    {
        public MwsConnection(string pServiceUrl, string pAccessKey, string pSecretKey, string pApplicationName, string pApplicationVersion)
        {
            ServiceUrl = pServiceUrl;
            AccessKey = pAccessKey;
            SecretKey = pSecretKey;
            UserAgent = pApplicationName + "/" + pApplicationVersion + " (Language=C#)";
        }

        internal string ServiceUrl { get; }
        internal string AccessKey { get; }
        internal string SecretKey { get; }
        internal string UserAgent { get; }

        public T Call<T>(IMwsRequestType<T> pType, IMwsObject pRequest) where T : IMwsObject
        {
            try
            {
                var vCall = new MwsCall(this, pType.ServicePath, pType.OperationName);
                pRequest.WriteFragmentTo(vCall);
                IMwsReader vReader = vCall.invoke();
                var vResponse = (T)Activator.CreateInstance(pType.ResponseClass);
                vResponse.ReadFragmentFrom(vReader);
                pType.SetResponseHeaderMetadata(vResponse, vCall.GetResponseMetadataHeader());
                return vResponse;
            }
            catch (Exception vEx)
            {
                throw pType.WrapException(vEx);
            }
        }
    }

    /// <summary>One operation: collects its parameters as the writer, then sends them.</summary>
    internal class MwsCall : IMwsCall
    {
        private static readonly HttpClient Http = new HttpClient();

        private readonly MwsConnection _connection;
        private readonly string _servicePath;
        private readonly SortedDictionary<string, string> _parameters = new SortedDictionary<string, string>(StringComparer.Ordinal);
        private string _prefix = string.Empty;
        private MwsResponseHeaderMetadata _metadata;

        public MwsCall(MwsConnection pConnection, string pServicePath, string pOperationName)
        {
            _connection = pConnection;
            _servicePath = pServicePath;
            _parameters["Action"] = pOperationName;
        }

        public void Write(string pName, object pValue)
        {
            if (pValue == null)
                return;
            if (pValue is IMwsObject vObject)
            {
                BeginObject(pName);
                vObject.WriteFragmentTo(this);
                EndObject(pName);
            }
            else
            {
                _parameters[_prefix + pName] = Format(pValue);
            }
        }

        public void WriteAttribute(string pName, object pValue)
        {
            Write(pName, pValue);
        }

        public void WriteList<T>(string pName, ICollection<T> pList)
        {
            int i = 1;
            foreach (T vItem in pList)
                Write(pName + "." + i++, vItem);
        }

        public void WriteList<T>(string pName, string pMemberName, ICollection<T> pList)
        {
            WriteList(pName + "." + pMemberName, pList);
        }

        public void WriteValue(object pValue)
        {
            _parameters[_prefix.TrimEnd('.')] = Format(pValue);
        }

        public void Write(string pNamespace, string pName, IMwsObject pObject)
        {
            Write(pName, pObject);
        }

        // Parameters are name/value pairs; there is no place for free XML among them.
        public void WriteAny(ICollection<XmlElement> pElements)
        {
            throw new NotSupportedException();
        }

        public void BeginObject(string pName)
        {
            _prefix += pName + ".";
        }

        public void EndObject(string pName)
        {
            _prefix = _prefix.Substring(0, _prefix.Length - pName.Length - 1);
        }

        public void close()
        {
        }

        public MwsResponseHeaderMetadata GetResponseMetadataHeader()
        {
            return _metadata;
        }

        public IMwsReader invoke()
        {
            var vUri = new Uri(_connection.ServiceUrl.TrimEnd('/') + _servicePath);
            _parameters["AWSAccessKeyId"] = _connection.AccessKey;
            _parameters["SignatureMethod"] = "HmacSHA256";
            _parameters["SignatureVersion"] = "2";
            _parameters["Timestamp"] = Format(DateTime.UtcNow);
            _parameters["Version"] = _servicePath.Substring(_servicePath.LastIndexOf('/') + 1);

            string vQuery = string.Join("&", _parameters.Select(pP => Escape(pP.Key) + "=" + Escape(pP.Value)));
            string vHost = vUri.IsDefaultPort ? vUri.Host : vUri.Host + ":" + vUri.Port;
            string vToSign = "POST\n" + vHost.ToLowerInvariant() + "\n" + vUri.AbsolutePath + "\n" + vQuery;
            using (var vHmac = new HMACSHA256(Encoding.UTF8.GetBytes(_connection.SecretKey ?? string.Empty)))
                vQuery += "&Signature=" + Escape(Convert.ToBase64String(vHmac.ComputeHash(Encoding.UTF8.GetBytes(vToSign))));

            var vRequest = new HttpRequestMessage(HttpMethod.Post, vUri)
            {
                Content = new StringContent(vQuery, Encoding.UTF8, "application/x-www-form-urlencoded")
            };
            vRequest.Headers.TryAddWithoutValidation("User-Agent", _connection.UserAgent);

            using (HttpResponseMessage vResponse = Http.Send(vRequest))
            {
                string vXml;
                using (var vStream = new StreamReader(vResponse.Content.ReadAsStream()))
                    vXml = vStream.ReadToEnd();
                _metadata = new MwsResponseHeaderMetadata(Header(vResponse, "x-mws-request-id"), Header(vResponse, "x-mws-timestamp"));

                var vDocument = new XmlDocument();
                try
                {
                    vDocument.LoadXml(vXml);
                }
                catch (XmlException) when (!vResponse.IsSuccessStatusCode)
                {
                    throw new MwsException((int)vResponse.StatusCode, vResponse.ReasonPhrase, null, null, _metadata);
                }

                if (!vResponse.IsSuccessStatusCode)
                {
                    XmlElement vError = vDocument.GetElementsByTagName("Error").OfType<XmlElement>().FirstOrDefault();
                    throw new MwsException((int)vResponse.StatusCode,
                                           ErrorPart(vError, "Message") ?? vResponse.ReasonPhrase,
                                           ErrorPart(vError, "Code"), ErrorPart(vError, "Type"), _metadata);
                }

                return new MwsXmlReader(vDocument.DocumentElement);
            }
        }

        private static string ErrorPart(XmlElement pError, string pName)
        {
            return pError?.ChildNodes.OfType<XmlElement>().FirstOrDefault(pE => pE.LocalName == pName)?.InnerText;
        }

        private static string Header(HttpResponseMessage pResponse, string pName)
        {
            return pResponse.Headers.TryGetValues(pName, out IEnumerable<string> vValues) ? vValues.FirstOrDefault() : null;
        }

        private static string Format(object pValue)
        {
            switch (pValue)
            {
                case DateTime vDate:
                    return XmlConvert.ToString(vDate, XmlDateTimeSerializationMode.Utc);
                case bool vFlag:
                    return vFlag ? "true" : "false";
                case IFormattable vFormattable:
                    return vFormattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return pValue.ToString();
            }
        }

        private static string Escape(string pValue)
        {
            return Uri.EscapeDataString(pValue ?? string.Empty);
        }
    }
}
