using System;
using MinoLor.Fss.Dto.Models;

namespace MinoLor.Fss.Core.Tools
{
    public static class CallerContext
    {
        /// <summary>
        /// Each field is per thread: values set on one thread are not seen on another, where they
        /// read as null or false.
        /// </summary>
        [ThreadStatic]
        private static FssSettings _settings;
        [ThreadStatic]
        private static bool _isDesktop;
        [ThreadStatic]
        private static string _signedXml;

        public static FssSettings Settings { get => _settings; set => _settings = value; }
        public static bool IsDesktop { get => _isDesktop; set => _isDesktop = value; }
        public static string SignedXml { get => _signedXml; set => _signedXml = value; }

        /// <summary>
        /// Returns all three fields to their defaults for the current thread only.
        /// </summary>
        public static void ClearCallerContext()
        {
            _settings = null;
            _isDesktop = false;
            _signedXml = null;
        }
    }
}
