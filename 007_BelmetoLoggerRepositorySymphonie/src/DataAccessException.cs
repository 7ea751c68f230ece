/*
 * Defines a serializable exception for data access failures, with the standard constructors that
 * pass a message, an inner exception or serialization data to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Belmeto.Logger.Repository.SymphoniePro {
    [Serializable]
    public class DataAccessException : Exception {
        public DataAccessException() {
        }

        public DataAccessException(string message) : base(message) {
        }

        public DataAccessException(string message, Exception innerException) : base(message, innerException) {
        }

        protected DataAccessException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
    }
}
