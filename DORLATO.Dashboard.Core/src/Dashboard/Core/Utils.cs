using System.Collections;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using DORLATO.DashBoard.Core.Interfaces;

namespace DORLATO.DashBoard.Core
{
    public static class Utils
    {
        /// <summary>
        /// Captures the text between a pair of double quotes, without the quotes.
        /// </summary>
        public const string RegexTextPattern = "\"([^\"]*)\"";

        #region Merge

        /// <summary>
        /// Compare two collections and update the first to match the elements of the second one.
        /// Elements are added or removed from the first collection if needed.
        /// The resulting collection doesn't contain elements that were rejected by the filter.
        /// </summary>
        /// <typeparam name="T">Type of the element to be compared</typeparam>
        /// <param name="list">The collection to be updated</param>
        /// <param name="newValues">The collection to be updated against</param>
        public static void Merge<T>(IList<T> list,
            ICollection<T> newValues)
        {
            // Without handlers, items are matched by Equals only and no callback runs.
            Merge(list, newValues, null, null,null);
        }

        public delegate void NewElement<T>(T newElement);
        public delegate void UpdateElement<T>(T element, T newValue);

        /// <summary>
        /// Compare two collections and update the first to match the elements of the second one.
        /// Elements are added or removed from the first collection if needed.
        /// The resulting collection doesn't contain elements that were rejected by the filter.
        /// </summary>
        /// <typeparam name="T">Type of the element to be compared</typeparam>
        /// <param name="list">The collection to be updated</param>
        /// <param name="newValues">The collection to be updated against</param>
        /// <param name="newElementHandler">The handler called when an element is added to the list</param>
        /// <param name="removedElementHandler">The handler called when an element is removed form the list</param>
        /// <param name="updateElement">The handler called when a stable element need to be updated</param>
        public static void Merge<T>(IList<T> list,
            ICollection<T> newValues,
            NewElement<T> newElementHandler,
            NewElement<T> removedElementHandler,
            UpdateElement<T> updateElement)
        {
            // Remove all items from list that are no longer part of results
            RemoveDeadElements(list, newValues, removedElementHandler);
            // Add everything that is new in the collection 
            AddOrUpdateElements(list, newValues, newElementHandler, updateElement);
        }

        /// <summary>
        /// Compare two collections and update the first to match the elements of the second one.
        /// Elements are added or removed from the first collection if needed.
        /// New elements are added to the list only if they pass the filter 
        /// </summary>
        /// <typeparam name="T">Type of the element to be compared</typeparam>
        /// <param name="list">The collection to be updated</param>
        /// <param name="newValues">The collection to be compared against</param>
        public static void Merge<T>(IThreadSafeList<T> list,
            ICollection<T> newValues)
        {
            // Same merge, but the removal pass runs under the list's lock.
            Merge(list, newValues, null, null, null);
        }

        /// <summary>
        /// Compare two collections and update the first to match the elements of the second one.
        /// Elements are added or removed from the first collection if needed.
        /// The resulting collection doesn't contain elements that were rejected by the filter.
        /// </summary>
        /// <typeparam name="T">Type of the element to be compared</typeparam>
        /// <param name="list">The collection to be updated</param>
        /// <param name="newValues">The collection to be compared against</param>
        /// <param name="newElementHandler">The element to be added</param>
        /// <param name="removedElementHandler">The handler called when an element is removed form the list</param>
        /// <param name="updateElement">The handler called when a stable element need to be updated</param>
        /// <exception cref="System.TimeoutException">cannot acquire lock</exception>
        public static void Merge<T>(IThreadSafeList<T> list,
            ICollection<T> newValues,
            NewElement<T> newElementHandler,
            NewElement<T> removedElementHandler,
            UpdateElement<T> updateElement)
        {

            // Remove all items from list that are no longer part of results
            list.LockHelper.RunLockedProcedure(null, () => RemoveDeadElements(list, newValues, removedElementHandler));

            // Add everything that is new in the collection 
            AddOrUpdateElements(list, newValues, newElementHandler, updateElement);
        }

        /// <summary>
        /// Compare two collections and update the first to match the elements of the second one.
        /// Elements are added or removed from the first collection if needed.
        /// The resulting collection doesn't contain elements that were rejected by the filter.
        /// </summary>
        /// <typeparam name="K">Type of the key of the element to be compared</typeparam>
        /// <typeparam name="V">Type of the value of the element to be compared</typeparam>
        /// <param name="list">The collection to be updated</param>
        /// <param name="newValues">The collection to be updated against</param>
        /// <exception cref="ArgumentNullException">list is null</exception>
        /// <exception cref="ArgumentNullException">newValues is null</exception>
        public static void Merge<K, V>(IDictionary<K, V> list,
            ICollection<KeyValuePair<K, V>> newValues)
        {

            Merge<K, V>(list, newValues, null, null, null);
        }

        /// <summary>
        /// Compare two collections and update the first to match the elements of the second one.
        /// Elements are added or removed from the first collection if needed.
        /// The resulting collection doesn't contain elements that were rejected by the filter.
        /// </summary>
        /// <typeparam name="K">Type of the key of the element to be compared</typeparam>
        /// <typeparam name="V">Type of the value of the element to be compared</typeparam>
        /// <param name="list">The collection to be updated</param>
        /// <param name="newValues">The collection to be updated against</param>
        /// <param name="newElementHandler">The handler called when an element is added to the list</param>
        /// <param name="removedElementHandler">The handler called when an element is removed form the list</param>
        /// <param name="updateElement">The handler called when a stable element need to be updated</param>
        /// <exception cref="ArgumentNullException">list is null</exception>
        /// <exception cref="ArgumentNullException">newValues is null</exception>
        public static void Merge<K, V>(IDictionary<K, V> list,
            ICollection<KeyValuePair<K, V>> newValues,
            NewElement<V> newElementHandler,
            NewElement<V> removedElementHandler,
            UpdateElement<V> updateElement)
        {

            // Removals are collected first because a dictionary cannot be modified while it is
            // enumerated.
            IList<KeyValuePair<K, V>> itemsToRemove = new List<KeyValuePair<K, V>>();

            foreach (var item in list)
            {
                // A pair is kept only if both key and value match, so a key whose value changed is
                // removed and then re-added.
                if (!newValues.Contains(item))
                {
                    itemsToRemove.Add(item);
                }
            }

            // Remove all items from list that are no longer part of results
            foreach (var itemToRemove in itemsToRemove)
            {
                if (removedElementHandler != null)
                    removedElementHandler(itemToRemove.Value);
                list.Remove(itemToRemove.Key);
            }

            // Add everything that is new in the collection
            V value;
            foreach (var newItem in newValues)
            {
                // Because changed values were already removed above, updateElement only sees keys
                // whose value compared equal.
                if (!list.TryGetValue(newItem.Key, out value))
                {
                    if (newElementHandler != null)
                        newElementHandler(newItem.Value);

                    // A duplicate key in newValues throws ArgumentException here.
                    list.Add(newItem);
                }
                else
                {
                    if (updateElement != null)
                    {
                        updateElement(value, newItem.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Remove the elements of the list that are not referenced in the new collection
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="newValues"></param>
        private static void RemoveDeadElements<T>(IList<T> list, ICollection<T> newValues, NewElement<T> removedElementHandler)
        {
            // Iterates backwards so RemoveAt does not shift items that have not been visited yet.
            for (int index = list.Count - 1; index >= 0; index--)
            {
                // Each Contains call may scan newValues, so the cost can grow with the product of
                // both sizes.
                if (!newValues.Contains(list[index]))
                {
                    if (removedElementHandler != null)
                        removedElementHandler(list[index]);

                    list.RemoveAt(index);
                }
            }
        }

        private static void AddOrUpdateElements<T>(IList<T> list, ICollection<T> newValues, NewElement<T> newElementHandler, UpdateElement<T> updateElement)
        {
            foreach (T item in newValues)
            {
                // IndexOf uses Equals, so the update handler receives the existing instance and
                // the new equal one.
                int index = list.IndexOf(item);
                if (index == -1)
                {
                    if (newElementHandler != null)
                        newElementHandler(item);

                    // Duplicates within newValues are added once, since the second occurrence is
                    // found by IndexOf.
                    list.Add(item);
                }
                else
                {
                    if (updateElement != null)
                        updateElement(list[index], item);

                }
            }
        }

        #endregion

        #region Hash methods

        /// <summary>
        /// Return the MD5Hash of the string as a Hex string
        /// </summary>
        /// <param name="value">Value to hash</param>
        /// <returns></returns>
        public static string GetMD5Hash(string value)
        {
            // The string is hashed as ASCII, so characters outside ASCII become '?' and different
            // strings can give the same hash.
            using (HashAlgorithm hash = MD5.Create())
            {
                byte[] hashValue = hash.ComputeHash(Encoding.ASCII.GetBytes(value));
                return ToHex(hashValue);
            }
        }

        /// <summary>
        /// Return the MD5Hash as a Hex string
        /// </summary>
        /// <param name="stream">stream to hash</param>
        /// <returns></returns>
        public static string GetMD5Hash(Stream stream)
        {
            using (HashAlgorithm hash = MD5.Create())
            {
                // Hashes from the stream's current position to its end and leaves the stream at
                // its end.
                byte[] hashValue = hash.ComputeHash(stream);
                return ToHex(hashValue);
            }
        }

        /// <summary>
        /// Return the SHA1Hash as a Hex string
        /// </summary>
        /// <param name="value">Value to hash</param>
        /// <returns></returns>
        public static string GetSHA1Hash(string value)
        {
            using (HashAlgorithm hash = SHA1.Create())
            {
                // The same ASCII conversion applies as for the MD5 string overload.
                byte[] hashValue = hash.ComputeHash(Encoding.ASCII.GetBytes(value));
                return ToHex(hashValue);
            }
        }

        /// <summary>
        /// Return the SHA1Hash as a Hex string
        /// </summary>
        /// <param name="stream">stream to hash</param>
        /// <returns></returns>
        public static string GetSHA1Hash(Stream stream)
        {
            using (HashAlgorithm hash = SHA1.Create())
            {
                byte[] hashValue = hash.ComputeHash(stream);
                return ToHex(hashValue);
            }
        }

        /// <summary>
        /// Convert a byte array into a hex String
        /// </summary>
        /// <param name="bytes">bytes to convert</param>
        /// <returns>a String representing the data represented by the byte array</returns>
        public static string ToHex(byte[] bytes)
        {
            // The output is uppercase hex with two characters per byte, e.g. {0x0A, 0xFF} gives
            // "0AFF"; a null array gives an empty string.
            return bytes == null ? string.Empty : new System.Runtime.Remoting.Metadata.W3cXsd2001.SoapHexBinary(bytes).ToString();
        }

        /// <summary>
        /// Convert a string to a byte[] as it represent hexa decimal representation
        /// </summary>
        /// <param name="str">the hexadecimal string</param>
        /// <returns>the byte[] data represeted by the string</returns>
        public static byte[] FromHex(string str)
        {
            // Null or empty input gives an empty array; malformed hex throws from
            // SoapHexBinary.Parse.
            return string.IsNullOrEmpty(str) ? new byte[0] : System.Runtime.Remoting.Metadata.W3cXsd2001.SoapHexBinary.Parse(str).Value;
        }
        #endregion

        #region Regex

        /// <summary>
        /// Indicates whether the specified regular expression finds a match in the specified input string. 
        /// </summary>
        /// <param name="input">The string to search for a match. </param>
        /// <param name="pattern">The regular expression pattern to match. </param>
        /// <returns>true if the regular expression finds a match; otherwise, false</returns>
        public static bool IsRegexMatch(string input, string pattern)
        {
            // When both arguments are null this returns true, and when only one is null it returns
            // false.
            if (input != null && pattern != null)
            {
                return Regex.IsMatch(input, pattern);
            }
            else
            {
                return input == null && pattern == null;
            }
        }

        /// <summary>
        /// Searches the specified input string for the first occurrence of the specified regular expression
        /// using the specify options
        /// </summary>
        /// <param name="input">The string to search for a match. </param>
        /// <param name="pattern">The regular expression pattern to match. </param>
        /// <param name="options">A bitwise combination of the enumeration values that provide options for matching. </param>
        /// <returns>
        /// An object that contains information about the match. 
        /// </returns>
        public static Match RegexMatch(string input, string pattern, RegexOptions options)
        {
            if (input != null && pattern != null)
            {
                return Regex.Match(input, pattern, options);
            }
            else
            {
                // A null input or pattern yields an unsuccessful match instead of throwing.
                return Match.Empty;
            }
        }

        /// <summary>
        /// Searches the specified input string for the first occurrence of the specified regular expression
        /// </summary>
        /// <param name="input">The string to search for a match. </param>
        /// <param name="pattern">The regular expression pattern to match. </param>
        /// <returns>
        /// An object that contains information about the match. 
        /// </returns>
        public static Match RegexMatch(string input, string pattern)
        {
            return RegexMatch(input, pattern, RegexOptions.None);
        }
        /// <summary>
        /// Combine two path
        /// </summary>
        /// <param name="path1"></param>
        /// <param name="path2"></param>
        /// <returns>The combine path string</returns>
        public static string CombinePaths(string path1, string path2)
        {
            // Null means absent: the other path is returned unchanged; Path.Combine returns path2
            // when it is rooted.
            if (path1 == null && path2 == null)
            {
                return null; // both null, result is null.
            }

            if (path1 == null)
            {
                return path2; // one is null, return the other.
            }

            if (path2 == null)
            {
                return path1; // one is null, return the other.
            }

            return Path.Combine(path1, path2);
        }

        /// <summary>
        /// Combines two path parts with the alternate separator '/', as in pack URIs; a null part
        /// is absent, as in CombinePaths.
        /// </summary>
        public static string CombineAltPaths(string path1, string path2)
        {
            if (path1 == null || path2 == null)
            {
                return path1 ?? path2;
            }

            return path1.TrimEnd('/') + "/" + path2.TrimStart('/');
        }

        /// <summary>
        /// Combines every part, in order, with the alternate separator '/'.
        /// </summary>
        public static string CombineMultipleAltPaths(params string[] paths)
        {
            string result = null;
            foreach (var path in paths)
            {
                result = CombineAltPaths(result, path);
            }

            return result;
        }

        /// <summary>
        /// Two lists are equal when both are null, or when they have the same count and equal
        /// items at each index.
        /// </summary>
        public static bool ListEquals(IList list1, IList list2)
        {
            if (list1 == null || list2 == null)
            {
                return list1 == list2;
            }

            if (list1.Count != list2.Count)
            {
                return false;
            }

            for (int i = 0; i < list1.Count; i++)
            {
                if (!Equals(list1[i], list2[i]))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Return the user name in the form DOMAIN\Username
        /// </summary>
        /// <returns>A string representing the DOMAIN\Username</returns>
        public static string FullUserName()
        {
            return Environment.UserDomainName + '\\' + Environment.UserName;
        }


    }
}
