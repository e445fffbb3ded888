using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;
using DORLATO.Dashboard.Interop;
using DORLATO.Dashboard.Interop.XmlRpc.Entities;


namespace DORLATO.Dashboard.Interop.XmlRpc
{
    /// <summary>
    /// Converter for the XMLRPC Entities
    /// </summary>
    public class XmlRpcConverter
    {
        #region GetMethodCall

        /// <summary>
        /// Obtention la méthode RPC finale
        /// </summary>
        /// <param name="methodName">Nom de la méthode RPC</param>
        /// <param name="args">Arguments éventuels</param>
        /// <returns>Méthode RPC</returns>
        public static MethodCall GetMethodCall(string methodName, params object[] args)
        {
            MethodCall methodCall = new MethodCall
            {
                MethodName = methodName
            };

            // Null args keep the empty list from the constructor.
            if (args != null)
            {
                methodCall.Params = ParamsToXmlRpcFormat(args);
            }

            return methodCall;
        }
        #endregion

        #region ConvertTo

        /// <summary>
        /// Convertion de la réponse en une "Lite entity"
        /// </summary>
        /// <typeparam name="T">Type de la "Lite entity"</typeparam>
        /// <param name="methodResponse">Réponse</param>
        /// <returns>"Lite entity"</returns>
        public static T ConvertTo<T>(MethodResponse methodResponse)
        {
            // Si la réponse est un échec, on arrête tout
            if (methodResponse.Fault != null)
            {
                // Server faults surface as XmlRpcException built from faultCode and faultString.
                throw new XmlRpcException(methodResponse.Fault);
            }
            return ExtractResultOfTypeT<T>(methodResponse);
        }

        /// <summary>
        /// Convertion de la réponse en une liste de "Lite entity"
        /// </summary>
        /// <typeparam name="T">Type des "Lite entity"</typeparam>
        /// <param name="methodResponse">Réponse</param>
        /// <returns>Liste de "Lite entity"</returns>
        public static T[] ConvertToList<T>(MethodResponse methodResponse)
        {
            // Si la réponse est un échec, on arrête tout
            if (methodResponse.Fault != null)
            {
                throw new XmlRpcException(methodResponse.Fault);
            }
            return ExtractResultsOfTypeT<T>(methodResponse);
        }

        /// <summary>
        /// Convertion de la réponse en une liste d'objet
        /// </summary>
        /// <param name="resultTypes">Types des éléments retournés</param>
        /// <param name="methodResponse">Réponse</param>
        /// <returns>Liste d'objet</returns>
        public static object[] ConvertTo(List<Type> resultTypes, MethodResponse methodResponse)
        {
            // Si la réponse est un échec, on arrête tout
            if (methodResponse.Fault != null)
            {
                throw new XmlRpcException(methodResponse.Fault);
            }
            return ExtractResultsOfType(resultTypes, methodResponse);
        }

        #endregion

        #region Generic Params Conversions

        /// <summary>
        /// Convertion d'une liste d'object en une liste de paramètres XMLRPC
        /// </summary>
        /// <param name="objs">Liste d'object</param>
        /// <returns>Liste de paramètres XMLRPC</returns>
        private static List<Param> ParamsToXmlRpcFormat(IEnumerable<object> objs)
        {
            List<Param> returnValue = new List<Param>();

            foreach (object o in objs)
            {
                Param xp = new Param
                {
                    Value = SerializeToXmlValue(o)
                };
                returnValue.Add(xp);
            }

            return returnValue;
        }

        /// <summary>
        /// Convertion d'un objet en valeur XMLRPC
        /// </summary>
        /// <param name="value">Valeur à convertir</param>
        /// <returns>Valeur XMLRPC</returns>
        private static Value SerializeToXmlValue(object value)
        {
            // Null yields no value, so inside a struct the member is left out entirely.
            if (value == null)
            {
                return null;
            }

            string s = value as string;
            DateTime? dt;
            Value xmlValue;
            byte[] arr;

            // Checks run from the specific types down. Any type not matched below is sent as a
            // struct of its public properties.
            if (s != null)
            {
                xmlValue = new Value()
                {
                    StringValue = s
                };
            }
            else if (value is int)
            {
                xmlValue = new Value()
                {
                    IntValue = (int)value
                };
            }
            else if (value is bool)
            {
                // XML-RPC booleans are integers, so true is sent as 1 and false as 0.
                xmlValue = new Value()
                {
                    BoolValue = ((bool)value) ? 1 : 0
                };
            }
            else if (value is double)
            {
                xmlValue = new Value()
                {
                    DoubleValue = (double)value
                };
            }
            else if ((dt = value as DateTime?) != null)
            {
                // The format comes from resources and must be the same one DeserializeValue parses
                // with, or dates won't round-trip.
                xmlValue = new Value()
                {
                    DateValue = dt.Value.ToString(ResourceStrings.GetStringResourceA())
                };
            }
            else if ((arr = value as byte[]) != null)
            {
                xmlValue = new Value()
                {
                    ByteArrayValue = Convert.ToBase64String(arr)
                };
            }
            else
            {
                PropertyInfo[] subtypes = value.GetType().GetProperties();
                Member member;

                xmlValue = new Value()
                {
                    NamedMembers = new MemberCollection()
                };

                // Each public property becomes a member named by GetPropertyName. Null properties
                // are skipped, and nested objects recurse.
                foreach (PropertyInfo pi in subtypes)
                {
                    if (pi.GetIndexParameters().Length > 0)
                        continue;
                    string name = GetPropertyName(pi);
                    object subobject = pi.GetValue(value, null);
                    if (ReferenceEquals(subobject, value))
                        continue;
                    Value subValue = SerializeToXmlValue(subobject);
                    if (subValue != null)
                    {
                        member = new Member()
                        {
                            Name = name,
                            Value = subValue
                        };
                        xmlValue.NamedMembers.Add(member);
                    }
                }
            }

            return xmlValue;
        }

        /// <summary>
        /// Extraction des données du type <typeparamref name="T"/> depuis la réponse du serveur
        /// </summary>
        /// <typeparam name="T">Type de résultat attendu</typeparam>
        /// <param name="methodResponse">Réponse du serveur</param>
        /// <returns>Réponse du serveur convertit en objet de type <typeparamref name="T"/></returns>
        private static T ExtractResultOfTypeT<T>(MethodResponse methodResponse)
        {
            // Only the first param is read, so the response needs at least one param.
            T result = DeserializeXmlValue<T>(methodResponse.Params[0]);
            return result;
        }

        /// <summary>
        /// Extraction des données du type <typeparamref name="T"/> depuis la réponse du serveur
        /// </summary>
        /// <typeparam name="T">Type de résultat attendu</typeparam>
        /// <param name="param">Paramètre à désérialiser</param>
        /// <returns>Réponse du serveur convertit en objet de type <typeparamref name="T"/></returns>
        private static T DeserializeXmlValue<T>(Param param)
        {
            object resultObj = DeserializeValue(typeof(T), param.Value);

            T resultT = ConvertToNullableT<T>(resultObj);

            return resultT;
        }

        /// <summary>
        /// Extraction des résultats depuis la réponse du serveur
        /// </summary>
        /// <param name="resultTypes">Types d'éléments à extraire</param>
        /// <param name="methodResponse">Réponse du serveur</param>
        /// <returns>Résultat sous la forme d'un tableau d'Objet</returns>
        private static object[] ExtractResultsOfType(List<Type> resultTypes, MethodResponse methodResponse)
        {
            object[] results;

            // The server must return exactly one param per expected type, and any other count is
            // rejected.
            if (resultTypes.Count != methodResponse.Params.Count)
                throw new XmlRpcException(DORLATO.Dashboard.Resources.Interop.XmlRpcMessages.ResponseParameterNumberFail);

            results = new object[methodResponse.Params.Count];
            for (int i = 0; i < methodResponse.Params.Count; i++)
            {
                // on récupère l'objet Xmlrpc de la valeur de la bonne methode
                results[i] = DeserializeValue(resultTypes[i], methodResponse.Params[i].Value);
            }

            return results;
        }

        /// <summary>
        /// Extraction d'une liste résultats du type <typeparamref name="T"/>
        /// </summary>
        /// <typeparam name="T">Type des éléments à extraire</typeparam>
        /// <param name="methodResponse">Réponse du serveur</param>
        /// <returns>Tableau d'éléments de type <typeparamref name="T"/></returns>
        private static T[] ExtractResultsOfTypeT<T>(MethodResponse methodResponse)
        {
            T[] results = new T[methodResponse.Params.Count];

            for (int i = 0; i < methodResponse.Params.Count; i++)
            {
                results[i] = DeserializeXmlValue<T>(methodResponse.Params[i]);
            }

            return results;
        }

        /// <summary>
        /// Transformation de la valeur Xml <paramref name="value"/> en un type <paramref name="type"/>
        /// </summary>
        /// <param name="type">Type dans lequel il faut transformer la valeur Xml</param>
        /// <param name="value">Valeur Xml à transformer</param>
        /// <returns>Objet en mémoire</returns>
        private static object DeserializeValue(Type type, Value value)
        {
            // A missing value gives null, and for a value type the caller then gets default(T).
            if (value == null)
            {
                return null;
            }
            object objectToFill;
            if (type == typeof(string))
            {
                objectToFill = value.StringValue;
            }
            else if (type.IsAssignableFrom(typeof(byte[])))
            {
                // This branch also matches object and the interfaces byte[] implements, so
                // properties of those types are read as base64.
                objectToFill = Convert.FromBase64String(value.ByteArrayValue);
            }
            else if (type == typeof(double))
            {
                // A missing double reads as 0.0.
                objectToFill = (value.DoubleValue != null) ? value.DoubleValue.Element : 0;
            }
            else if (type == typeof(bool))
            {
                // The implicit cast turns a missing boolean into 0, so an absent value reads as
                // false. Only exactly 1 is true.
                objectToFill = ((int)value.BoolValue == 1);
            }
            else if (type == typeof(int))
            {
                // int wins over i4 when both are present, and neither gives 0.
                if (value.IntValue != null)
                    objectToFill = value.IntValue.Element;
                else
                    if (value.I4Value != null)
                        objectToFill = value.I4Value.Element;
                    else
                        objectToFill = 0;
            }
            else if (type == typeof(DateTime))
            {
                DateTime r;
                // On parse failure r is DateTime.MinValue and no exception is raised.
                // AdjustToUniversal returns the parsed time in UTC.
                DateTime.TryParseExact(value.DateValue, ResourceStrings.GetStringResourceA(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out r);

                objectToFill = r;
            }
            else
            {
                // Needs a public parameterless constructor. Properties with no matching member
                // keep whatever the constructor set.
                objectToFill = Activator.CreateInstance(type);
                PropertyInfo[] subtypes = type.GetProperties();

                foreach (PropertyInfo pi in subtypes)
                {
                    string name = GetPropertyName(pi);
                    // Lookup uses the same name rule as serialization, so renamed properties
                    // round-trip.
                    if (value.NamedMembers.Contains(name))
                    {
                        object fillValue = DeserializeValue(pi.PropertyType, value.NamedMembers[name].Value);
                        pi.SetValue(objectToFill, fillValue, null);
                    }
                }
            }
            return objectToFill;
        }

        /// <summary>
        /// Retourne le nom de la propriété indiqué dans la sérialisation depuis l'attribut "XmlElementAttribute"
        /// </summary>
        /// <param name="pi">Propriété à analyser</param>
        /// <returns>Nom de la propriété pour la sérialisation</returns>
        private static string GetPropertyName(PropertyInfo pi)
        {
            XmlElementAttribute xea = GetAttribute<XmlElementAttribute>(pi);
            // For example, [XmlElement("code")] on a property named Id maps it to member code, and
            // without the attribute the member is Id.
            return (xea != null) ? xea.ElementName : pi.Name;
        }

        /// <summary>
        /// Retourne l'attribut spécifique d'une propriété
        /// </summary>
        /// <typeparam name="T">Type de l'attribut à analyser</typeparam>
        /// <param name="pi">Propriété à évaluer</param>
        /// <returns>Attribut demandé</returns>
        private static T GetAttribute<T>(PropertyInfo pi) where T : Attribute
        {
            if (pi == null)
                return null;
            // XmlIgnore only drops the custom name here. GetPropertyName then falls back to the
            // property name, so the property is still converted.
            if (pi.IsDefined(typeof(XmlIgnoreAttribute), true))
                return null;
            object[] attributes = pi.GetCustomAttributes(typeof(T), true);
            if (attributes == null)
            {
                return null;
            }
            else
            {
                // More than one matching attribute counts as none.
                if (attributes.Length == 1)
                    return (T)attributes[0];
            }
            return null;
        }

        /// <summary>
        /// Convertion en Nullable
        /// </summary>
        /// <typeparam name="T">Type désiré</typeparam>
        /// <param name="resultObj">Objet à convertir</param>
        /// <returns>Objet converti</returns>
        private static T ConvertToNullableT<T>(object resultObj)
        {
            // A null or mismatched result becomes default(T), e.g. 0 for int, instead of an
            // InvalidCastException.
            return (resultObj != null && resultObj is T) ? (T)resultObj : default(T);
        }

        #endregion
    }
}
