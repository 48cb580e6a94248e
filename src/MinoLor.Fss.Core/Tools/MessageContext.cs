/*
 * Holds one request XML string and one response XML string for each thread.
 */
using System;

namespace MinoLor.Fss.Core.Tools
{
    public static class MessageContext
    {
        /// <summary>
        /// With ThreadStatic, every thread sees its own pair of values, and Clear resets only the
        /// current thread's pair.
        /// </summary>
        [ThreadStatic]
        private static string _requestXml;
        [ThreadStatic]
        private static string _responseXml;

        public static string RequestXml { get => _requestXml; set => _requestXml = value; }
        public static string ResponseXml { get => _responseXml; set => _responseXml = value; }

        public static void Clear()
        {
            _requestXml = null;
            _responseXml = null;
        }
    }
}
