/*
 * Round-trips two interpreter exceptions through BinaryFormatter and compares message, codes and
 * inner exception before and after.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using DradeNia.DDInterpreter;
using Xunit;

namespace Interpreter.Tests
{
    public class ExceptionSerializationTests
    {
        /// <summary>
        /// Serializes into a memory stream, rewinds to position 0 so Deserialize reads from the
        /// start, and casts the result back to T.
        /// </summary>
        private static T RoundTrip<T>(T exception)
        {
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, exception);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        [Fact]
        public void EnhancedTransmitterExceptionKeepsItsTextAndCodesAcrossSerialization()
        {
            // Error code 0x20 and additional code 0x03 must come back as their own properties, not
            // only inside the message.
            var sent = new EnhancedTransmitterException(new Version(1, 2), "Service failed.", 0x20, 0x03);

            var received = RoundTrip(sent);

            Assert.Equal(sent.Message, received.Message);
            Assert.Equal(0x20, received.ErrorCode);
            Assert.Equal(0x03, received.AdditionalCode);
        }

        [Fact]
        public void InstantiatorExceptionFromAnIndexedOriginatorKeepsItsTextAcrossSerialization()
        {
            // The originator is a List<int>, so the message names its generic type; the test
            // checks that name and the type of the inner exception after the round trip.
            var sent = new InstantiatorException(new List<int> { 7 }, new FormatException("bad value"));

            var received = RoundTrip(sent);

            Assert.Contains("System.Collections.Generic.List", received.Message);
            Assert.Equal(sent.Message, received.Message);
            Assert.IsType<FormatException>(received.InnerException);
        }
    }
}
