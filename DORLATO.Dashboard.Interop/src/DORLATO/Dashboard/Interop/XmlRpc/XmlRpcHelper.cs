using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.Helpers.Xml;
using DORLATO.Dashboard.Interop.XmlRpc.Entities;
using DORLATO.Dashboard.Resources.Interop;

namespace DORLATO.Dashboard.Interop.XmlRpc
{
    /// <summary>
    /// Each call consumes its WebRequest: the body is written to it and then its response is read.
    /// </summary>
    public class XmlRpcHelper
    {
        /// <summary>
        /// Exécute une requête XMLRPC
        /// </summary>
        /// <typeparam name="T">Type de retour</typeparam>
        /// <param name="request">Requête à envoyer</param>
        /// <param name="methodName">Nom de la méthode à exécuter</param>
        /// <param name="args">Arguments</param>
        /// <returns>Résultat de l'exécution</returns>
        public static T DoRpc<T>(WebRequest request, string methodName, params object[] args)
        {
            // Faults are already thrown in SendRequest, before conversion.
            MethodResponse methodResponse = SendRequest(request, methodName, args);

            // Conversion de la valeur de retour
            T returnValue = XmlRpcConverter.ConvertTo<T>(methodResponse);

            return returnValue;
        }

        /// <summary>
        /// Exécute une requête XMLRPC
        /// </summary>
        /// <typeparam name="T">Type de retour</typeparam>
        /// <param name="request">Requête à envoyer</param>
        /// <param name="methodName">Nom de la méthode à exécuter</param>
        /// <param name="args">Arguments</param>
        /// <returns>Résultat de l'exécution</returns>
        public static T[] DoListRpc<T>(WebRequest request, string methodName, params object[] args)
        {
            MethodResponse methodResponse = SendRequest(request, methodName, args);

            // Conversion de la valeur de retour
            T[] returnValue = XmlRpcConverter.ConvertToList<T>(methodResponse);

            return returnValue;
        }

        /// <summary>
        /// Exécute une requête XMLRPC
        /// </summary>
        /// <param name="resultTypes">Liste des types de résultats attendus</param>
        /// <param name="request">Requête à envoyer</param>
        /// <param name="methodName">Nom de la méthode à exécuter</param>
        /// <param name="args">Arguments</param>
        /// <returns>Résultat de l'exécution sous la forme d'une liste d'objet</returns>
        public static object[] DoListRpc(List<Type> resultTypes, HttpWebRequest request, string methodName, params object[] args)
        {
            MethodResponse methodResponse = SendRequest(request, methodName, args);
            // Conversion de la valeur de retour
            object[] returnValue = XmlRpcConverter.ConvertTo(resultTypes, methodResponse);

            return returnValue;
        }

        /// <summary>
        /// Envoi de la requête
        /// </summary>
        /// <param name="request">Requête PHP XML-RPC</param>
        /// <param name="methodName">Nom de la méthode à exécuter</param>
        /// <param name="args">arguments</param>
        /// <returns>Résultat sous la forme d'une réponse type PHP XML-RPC</returns>
        private static MethodResponse SendRequest(WebRequest request, string methodName, object[] args)
        {
            MethodCall methodCall = XmlRpcConverter.GetMethodCall(methodName, args);

            MethodResponse methodResponse = GetMethodResponse(methodCall, request);

            // Si la réponse est un échec, on arrête tout
            if (methodResponse.Fault != null)
            {
                // Fault responses throw here, so the converter's own fault check only matters for
                // callers that use it directly.
                throw new XmlRpcException(methodResponse.Fault);
            }

            return methodResponse;

        }

        /// <summary>
        /// Envoi de la requête et obtention d'une réponse au format XML-RPC
        /// </summary>
        /// <param name="methodCall">Méthode à envoyer</param>
        /// <param name="request">Requête XML-RPC</param>
        /// <returns>Réponse XML-RPC</returns>
        private static MethodResponse GetMethodResponse(MethodCall methodCall, WebRequest request)
        {
            try
            {
                // The body must be fully written and closed before GetResponse. Disposing the
                // StreamWriter in SerializeMethodCall closes this stream first.
                using (Stream str = request.GetRequestStream())
                {
                    SerializeMethodCall(methodCall, str);
                    return DeserializeMethodResponse(request);
                }
            }
            catch (ThreadAbortException)
            {
                // A ThreadAbortException passes through unwrapped so the abort stays visible to
                // callers.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, including a non-HTTP response or malformed XML, is reported
                // as a connection failure with the cause as the inner exception.
                throw new XmlRpcException(XmlRpcMessages.ConnectionFailed, ex);
            }
        }

        /// <summary>
        /// Sérialisation de la méthode à envoyer
        /// </summary>
        /// <param name="method">Méthode XML-RPC</param>
        /// <param name="stream">Flux à utiliser</param>
        private static void SerializeMethodCall(MethodCall method, Stream stream)
        {
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            XmlSerializer xs = XmlSerializerHelper.GetXmlSerializer(typeof(MethodCall));

            // Disposing the writer flushes it and closes the request stream.
            using (StreamWriter sw = new StreamWriter(stream, Encoding.UTF8))
            {
                xs.Serialize(sw, method, ns);
            }
        }

        /// <summary>
        /// Désérialisation de la réponse
        /// </summary>
        /// <param name="request">Requête XML-RPC</param>
        /// <returns>Réponse XMl-RPC</returns>
        private static MethodResponse DeserializeMethodResponse(WebRequest request)
        {
            // The cast assumes an HTTP request. Other WebRequest kinds throw InvalidCastException,
            // which GetMethodResponse wraps.
            using (HttpWebResponse wr = (HttpWebResponse)request.GetResponse())
            {
                using (Stream rStream = wr.GetResponseStream())
                {
                    return XmlSerializerHelper.Deserialize<MethodResponse>(rStream);
                }
            }
        }
    }
}
