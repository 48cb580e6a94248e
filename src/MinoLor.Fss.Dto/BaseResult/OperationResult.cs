/*
 * Builds success and error envelopes for JSON replies through Newtonsoft.Json. The generic
 * subclass adds a "data" payload and fills requestId. Its static factories hide the base ones with
 * `new`, so a call through OperationResult<T> returns the typed envelope. Error factories set
 * Result to Error and fill Errors, while Success leaves Errors null.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MinoLor.Fss.Dto.BaseResult {
    public class OperationResult<T> : OperationResult {
        public OperationResult() { }

        [JsonProperty("data")]
        public T Data {
            get;
            set;
        }

        public new static OperationResult<T> Error(string errorText,
            T data = default(T), string reqId = "") {
            return new OperationResult<T>() {
                Data = data,
                requestId = reqId,
                Errors = new[] { new Error(errorText) },
                Result = ResultType.Error
            };
        }


        /// <summary>
        /// Prefixes the exception text with a fixed service-error phrase and passes no request id,
        /// so requestId ends up as "".
        /// </summary>
        public new static OperationResult<T> Error(Exception e, T data = default(T)) {
            return Error($"Ошибка сервиса взаимодействия: {e.Message}", data);
        }

        public new static OperationResult<T> Error(Error[] errors,
            T data = default(T), string reqId = "") {
            return new OperationResult<T>() {
                Data = data,
                requestId = reqId,
                Errors = errors,
                Result = ResultType.Error
            };
        }

        /// <summary>
        /// Errors stays null on success, so Result is the member that tells the two outcomes apart.
        /// </summary>
        public new static OperationResult<T> Success(T data = default(T), string reqId = "") {
            return new OperationResult<T>() {
                Data = data,
                requestId = reqId,
                Result = ResultType.Success
            };
        }
    }

    public class OperationResult {
        public OperationResult() { }

        [JsonProperty("errors")]
        public Error[] Errors {
            get;
            set;
        }

        [JsonProperty("result")]
        public ResultType Result {
            get;
            set;
        }

        /// <summary>
        /// Has no JsonProperty attribute, so Newtonsoft writes it under its own name "requestId",
        /// unlike the lower-case attributed members.
        /// </summary>
        public string requestId {
            get;
            set;
        }

        public static OperationResult Error(string errorText) {
            return new OperationResult() {
                Errors = new[] { new Error(errorText) },
                Result = ResultType.Error
            };
        }

        /// <summary>
        /// Unlike the generic overload, this passes the raw exception message with no prefix.
        /// </summary>
        public static OperationResult Error(Exception e) {
            return Error(e.Message);
        }

        public static OperationResult Error(Error[] errors) {
            return new OperationResult() {
                Errors = errors,
                Result = ResultType.Error
            };
        }

        /// <summary>
        /// This is the only non-generic factory that sets requestId, and the non-generic Error
        /// overloads leave it null.
        /// </summary>
        public static OperationResult Success(string requestId = null) {
            return new OperationResult() {
                Result = ResultType.Success,
                requestId = requestId
            };
        }
    }

    /// <summary>
    /// StringEnumConverter writes names such as "Success" instead of numbers. A result built with
    /// new holds Unknown (0) until a factory sets Result.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ResultType {
        Unknown,
        Success,
        Error
    }
}
