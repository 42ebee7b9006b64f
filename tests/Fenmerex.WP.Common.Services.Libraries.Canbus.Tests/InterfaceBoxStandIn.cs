using System;
using Castle.DynamicProxy;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;

namespace Fenmerex.WP.Common.Services.Libraries.Tests
{
    /// <summary>
    /// An IInterfaceComms that answers every wait at once (WaitForResponse false = a reply came)
    /// with the given bytes as ReceivedData and ResponseMessage.ReceivedData; sends are dropped.
    /// </summary>
    public class InterfaceBoxStandIn : IInterceptor
    {
        private readonly byte[] reply;

        private InterfaceBoxStandIn(byte[] reply) => this.reply = reply;

        public static IInterfaceComms Answering(byte[] reply) =>
            new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IInterfaceComms>(new InterfaceBoxStandIn(reply));

        public void Intercept(IInvocation invocation)
        {
            Type type = invocation.Method.ReturnType;
            if (invocation.Method.Name == "get_ReceivedData")
                invocation.ReturnValue = reply;
            else if (invocation.Method.Name == "get_ResponseMessage")
                invocation.ReturnValue = new ResponseMessageType { ReceivedData = reply };
            else if (type != typeof(void) && type.IsValueType)
                invocation.ReturnValue = Activator.CreateInstance(type);
        }
    }
}
