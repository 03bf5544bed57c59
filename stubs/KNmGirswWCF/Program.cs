//--------------------------------------------------------
// Archivo  : stubs/KNmGirswWCF/Program.cs
// Stand-in for the Kactus application server: hosts
// ServicioKNmGirsw on net.tcp://localhost:{port}/IKNmGirswWCF.
//--------------------------------------------------------
using System;
using System.ServiceModel;
using System.Threading;
using KNmGirswBD.ServiceReference;

namespace KNmGirswWCF
{
    public static class Program
    {
        public static ServiceHost Abrir(int puerto)
        {
            var host = new ServiceHost(typeof(ServicioKNmGirsw));
            host.AddServiceEndpoint(typeof(IKNmGirswWCF), new NetTcpBinding(SecurityMode.Transport),
                "net.tcp://localhost:" + puerto + "/" + typeof(IKNmGirswWCF).Name);
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            int puerto = args.Length > 0 ? int.Parse(args[0]) : 8090;
            Abrir(puerto);
            Console.WriteLine("KNmGirswWCF escuchando en net.tcp://localhost:" + puerto + "/" + typeof(IKNmGirswWCF).Name);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
