//--------------------------------------------------------
// Archivo  : GirswBD/ServiceWrapper.cs
//--------------------------------------------------------
using System.ServiceModel;

namespace KactusDiscovery
{
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string servidor, string puerto)
        {
            var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.Transport),
                new EndpointAddress("net.tcp://" + servidor + ":" + puerto + "/" + typeof(T).Name));
            // CreateChannel does not connect yet, so a wrong host or port first fails on the first
            // call made through Channel.
            Channel = factory.CreateChannel();
        }
    }
}
