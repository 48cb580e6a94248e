/*
 * Holds one error message for result envelopes, set from plain text, from an exception's Message,
 * or left unset.
 */
using System;

namespace MinoLor.Fss.Dto.BaseResult {
    public class Error {
        public Error() {

        }

        public Error(string message) {
            Message = message;
        }

        public Error(Exception e) {
            Message = e.Message;
        }

        public string Message { get; set; }
    }
}
