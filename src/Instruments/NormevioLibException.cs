/*
 * Logs each instance as it is constructed, through the NormevioLibConfiguration.LogError delegate
 * when one is set, and marks the instance as Logged.
 */
using System;
using System.Runtime.Serialization;
using Normevio.Configurations;
using Normevio.Interfaces;

namespace Normevio.Instruments
{
    [Serializable()]
    public class NormevioLibException : Exception, ILoggableException
    {
        public NormevioLibException() 
        {
            this.LogException();
        }

        public NormevioLibException(string message) 
            : base(message) 
        {
            this.LogException();
        }

        public NormevioLibException(string message, Exception inner) 
            : base(message, inner) 
        {
            this.LogException();
        }

        /// <summary>
        /// Objects rebuilt from serialized data are not logged again.
        /// </summary>
        protected NormevioLibException(SerializationInfo info, StreamingContext context) 
            : base(info, context)
        {
        }

        public bool Logged { get; set; }

        public void LogException()
        {
            if (NormevioLibConfiguration.LogError != null)
            {
                // Logged stays false when no delegate is set. This runs before any throw, so
                // ToString has no stack trace yet.
                NormevioLibConfiguration.LogError(this.ToString());
                this.Logged = true;
            }
        }
    }
}
