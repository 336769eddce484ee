/*
 * Checks that messages survive TransporterEnvelope.Package followed by Unpackage. The first test
 * sends a method invocation request whose parameters are wrapped by ParameterCarrier.Create and
 * read back with ParameterCarrier.Resolve. The second sends an internal error response whose
 * exception is rebuilt by ExceptionInfo.Resolve.
 */
using System;
using System.IO;
using System.Linq;
using Fdt;
using Fdt.ClrExtension.Common.Messages;
using Fdt.Dtm;
using Fdt.Dtm.Network;
using Xunit;

public class MessagesTests
{
    [Fact]
    public void InvokeRequestComesOutOfItsEnvelopeWithEqualParameters()
    {
        var target = new ObjectReference(Guid.NewGuid(), typeof(IDtm).AssemblyQualifiedName);
        var network = new NetworkDataInfo { NetworkDataItems = new FdtList<NetworkDataItem>(new NetworkData { Id = "address", Value = "7" }) };
        // Four kinds of parameter: a string, a byte array, a nested data object holding a list,
        // and an object reference.
        var parameters = new object[] { "text", new byte[] { 1, 2, 3 }, network, target }.Select(ParameterCarrier.Create);
        var request = new InvokeMethodRequest(target, new MethodReference(MethodType.SynchronousMethod, "Write"), parameters);

        // A full round trip: the request is packaged, then unpackaged and cast back to its type.
        var received = (InvokeMethodRequest)TransporterEnvelope.Package(request).Unpackage();
        var values = received.ParameterCarriers.Select(ParameterCarrier.Resolve).ToArray();

        // Both the target and the reference passed as a parameter must equal the original after
        // the trip.
        Assert.Equal(target, received.Target);
        Assert.Equal("Write", received.Method.Name);
        Assert.Equal("text", values[0]);
        Assert.Equal(new byte[] { 1, 2, 3 }, values[1]);
        // The nested list comes back with its single item and that item's value.
        Assert.Equal("7", ((NetworkData)((NetworkDataInfo)values[2]).NetworkDataItems.Single()).Value);
        Assert.Equal(target, values[3]);
    }

    [Fact]
    public void ExceptionTravelsAsExceptionInfoAndComesBackAsItsType()
    {
        var response = (InternalErrorResponse)TransporterEnvelope.Package(new InternalErrorResponse(new FileNotFoundException("no DTM"))).Unpackage();

        // The exception crosses as ExceptionInfo; Resolve must rebuild both its type and its
        // message.
        var exception = ExceptionInfo.Resolve(response.ExceptionInfo);

        Assert.IsType<FileNotFoundException>(exception);
        Assert.Equal("no DTM", exception.Message);
    }
}
