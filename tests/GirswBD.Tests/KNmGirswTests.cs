//--------------------------------------------------------
// Archivo  : tests/GirswBD.Tests/KNmGirswTests.cs
//--------------------------------------------------------
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmGirswBD;
using Xunit;

namespace GirswBD.Tests
{
    /// <summary>
    /// xUnit creates a new instance of this class for each test and disposes it afterwards, so each
    /// test gets its own stub server on its own free port.
    /// </summary>
    public class KNmGirswTests : IDisposable
    {
        /// <summary>
        /// The port stays fixed for the whole instance so that ReiniciarServidor can reopen the
        /// server at the same address the clients already point at.
        /// </summary>
        private readonly int puerto;
        /// <summary>
        /// This field is not readonly because ReiniciarServidor replaces it with a new host.
        /// </summary>
        private ServiceHost servidor;

        public KNmGirswTests()
        {
            // Binding to port 0 lets the operating system pick a free loopback port. The listener
            // is stopped at once so that the WCF host can take that port.
            var libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            servidor = KNmGirswWCF.Program.Abrir(puerto);
        }

        public void Dispose()
        {
            // Abort ends the host at once, without waiting for open sessions to close gracefully.
            servidor.Abort();
        }

        // Drops every session, as a restart of the application server does.
        private void ReiniciarServidor()
        {
            // The reopened host builds new per-session service instances, so a client that had
            // logged in now talks to an instance whose sesionIniciada is false.
            servidor.Close();
            servidor = KNmGirswWCF.Program.Abrir(puerto);
        }

        // Does what the Delphi host does: loads the class, points it at the server and logs in.
        private KNmGirsw Conectar(string usuario, out int ret, out object dataOut, out string txtError)
        {
            var girsw = new KNmGirsw();
            girsw.Set_Appserver("localhost", puerto.ToString());
            // The password is fixed. Only the user name decides the result, because the stub's
            // ProgramLogin checks just element 0.
            ret = girsw.ProgramLogin(new object[] { usuario, "clave" }, out dataOut, out txtError);
            return girsw;
        }

        private KNmGirsw Conectar()
        {
            int ret;
            object dataOut;
            string txtError;
            return Conectar("usuario", out ret, out dataOut, out txtError);
        }

        [Fact]
        public void ProgramLogin_DevuelveLaRespuestaDelServidor()
        {
            int ret;
            object dataOut;
            string txtError;
            Conectar("usuario", out ret, out dataOut, out txtError);
            Assert.Equal(0, ret);
            // The stub returns pDataIN as pDataOUT, so the login array comes back unchanged.
            Assert.Equal(new object[] { "usuario", "clave" }, (object[])dataOut);
            Assert.Equal("", txtError);

            // An empty user makes the stub return 1, an empty array and the text "Usuario
            // requerido".
            Conectar("", out ret, out dataOut, out txtError);
            Assert.Equal(1, ret);
            Assert.Empty((object[])dataOut);
            Assert.Equal("Usuario requerido", txtError);
        }

        [Fact]
        public void Midas_LeeDelServidor()
        {
            var girsw = Conectar();
            int recsOut;
            object parametros = new object[] { "a", 2 };
            object ownerData = "dueño";
            // The stub's Atender builds the reply from the operation, the provider, Count -1,
            // Options 0, the command, and the Params array joined by commas as "a,2". RecsOut is
            // the array length, 2.
            Assert.Equal("AS_GetRecords|Empleados|-1|0|select|a,2", girsw.AS_GetRecords("Empleados", -1, out recsOut, 0, "select", ref parametros, ref ownerData));
            Assert.Equal(2, recsOut);
            // The caller is expected to get Params back as an empty string and OwnerData as it was
            // passed in.
            Assert.Equal("", parametros);
            Assert.Equal("dueño", ownerData);

            parametros = DBNull.Value;
            // DBNull params and a null command both print as empty fields. RecsOut is still 1, so
            // a one-element array whose item prints as empty reached the server. With the value 7,
            // that single element prints as "7".
            Assert.Equal("AS_GetRecords|Cargos|1|0||", girsw.AS_GetRecords("Cargos", 1, out recsOut, 0, null, ref parametros, ref ownerData));
            Assert.Equal(1, recsOut);
            parametros = 7;
            Assert.Equal("AS_GetRecords|Cargos|1|0|x|7", girsw.AS_GetRecords("Cargos", 1, out recsOut, 0, "x", ref parametros, ref ownerData));

            Assert.Equal("AS_GetParams|Empleados", girsw.AS_GetParams("Empleados", ref ownerData));
            Assert.Equal("AS_RowRequest|Nomina|fila|3", girsw.AS_RowRequest("Nomina", "fila", 3, ref ownerData));
            Assert.Equal("AS_DataRequest|Nomina|x,y", girsw.AS_DataRequest("Nomina", new object[] { "x", "y" }));
            // DBNull passed as Data reaches the server as something that prints as an empty field.
            Assert.Equal("AS_DataRequest|Nomina|", girsw.AS_DataRequest("Nomina", DBNull.Value));
            // Within one session the stub lists providers in first-use order without repeats, so
            // the three calls above give Empleados, Cargos, Nomina.
            Assert.Equal("Empleados,Cargos,Nomina", girsw.AS_GetProviderNames());
            Assert.Equal("dueño", ownerData);
        }

        [Fact]
        public void Midas_EscribeEnElServidor()
        {
            var girsw = Conectar();
            int errorCount;
            object ownerData = null;
            // The stub returns null from AS_ApplyUpdates, and the caller is expected to see
            // DBNull.Value instead.
            Assert.Equal(DBNull.Value, girsw.AS_ApplyUpdates("Empleados", new byte[] { 1, 2 }, -1, out errorCount, ref ownerData));
            Assert.Equal(0, errorCount);

            object parametros = "p";
            girsw.AS_Execute("Empleados", "update", ref parametros, ref ownerData);
            // The stub writes its reply string into Params, so the ref argument comes back
            // replaced by that string.
            Assert.Equal("AS_Execute|Empleados|update|p", parametros);
        }

        [Fact]
        public void Generic_DevuelveLosDatosDelServidor()
        {
            var girsw = Conectar();
            object dataOut;
            Assert.Equal(2, girsw.Generic(new object[] { "a", 1 }, out dataOut));
            Assert.Equal(new object[] { "a", 1 }, (object[])dataOut);

            // DBNull passed to Generic is expected to reach the server as a one-element array
            // holding an empty string, so the count is 1.
            Assert.Equal(1, girsw.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, (object[])dataOut);
        }

        [Fact]
        public void Operaciones_DelServidorDeAplicaciones()
        {
            var girsw = Conectar();
            // BuscarFechaServidor returns the server's DateTime.Now. The one-minute window on each
            // side allows for delay between the two clocks.
            Assert.InRange(girsw.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            girsw.ActualizarSalidas("NM001");
            // A FaultException thrown by the stub is expected to reach the caller as a
            // COMException whose Message is the fault reason.
            Assert.Equal("Programa requerido", Assert.Throws<COMException>(() => girsw.ActualizarSalidas("")).Message);
            girsw.AsignaEmpresa(new object[] { "01" });
            Assert.Equal(3, girsw.GenerarRMT(new object[] { 1, 2, 3 }));

            object dataOut;
            girsw.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "p", "A", "u1", out dataOut);
            // The stub joins each program code with the three strings using |, giving one result
            // per program in the same order.
            Assert.Equal(new object[] { "NM001|p|A|u1", "NM002|p|A|u1" }, (object[])dataOut);

            string error;
            Assert.Equal(0, girsw.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "select 1" }, (object[])dataOut);
            Assert.Equal("", error);
            // An empty first statement gives a return of 1, an empty output array and the text
            // "Sentencia vacía".
            Assert.Equal(1, girsw.EjecutarSQL(new object[] { "" }, out dataOut, out error));
            Assert.Empty((object[])dataOut);
            Assert.Equal("Sentencia vacía", error);
        }

        [Fact]
        public void FallaDelServidor_LlegaComoCOMException()
        {
            // Without ProgramLogin, the stub's session flag stays false, so the first operation
            // other than login faults.
            var girsw = new KNmGirsw();
            girsw.Set_Appserver("localhost", puerto.ToString());
            Assert.Equal("Sesión no iniciada", Assert.Throws<COMException>(() => girsw.BuscarFechaServidor()).Message);
        }

        [Fact]
        public void SesionPerdida_ConectaEIngresaDeNuevo()
        {
            var girsw = Conectar();
            // After the restart the new server session has not logged in. The test still expects
            // the next call to succeed, so the client must log in again and repeat the call.
            ReiniciarServidor();

            object dataOut;
            string error;
            Assert.Equal(0, girsw.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "select 1" }, (object[])dataOut);

            ReiniciarServidor();
            int recsOut;
            object parametros = "a";
            object ownerData = null;
            Assert.Equal("AS_GetRecords|Empleados|0|0|x|a", girsw.AS_GetRecords("Empleados", 0, out recsOut, 0, "x", ref parametros, ref ownerData));

            ReiniciarServidor();
            int errorCount;
            Assert.Equal(DBNull.Value, girsw.AS_ApplyUpdates("Empleados", "delta", -1, out errorCount, ref ownerData));

            int ret;
            // This client's login failed. After the restart its retry logs in again with the empty
            // user, so the login error text is expected as the COMException message.
            var sinUsuario = Conectar("", out ret, out dataOut, out error);
            ReiniciarServidor();
            Assert.Equal("Usuario requerido", Assert.Throws<COMException>(() => sinUsuario.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error)).Message);
            // The earlier client, also cut off by this restart, is expected to fail here with a
            // message that contains the inactivity text.
            Assert.Contains("El tiempo de inactividad ha sido superado", Assert.Throws<COMException>(() => girsw.Generic(new object[] { "a" }, out dataOut)).Message);

            var perdida = Conectar();
            ReiniciarServidor();
            // A direct ProgramLogin on a client whose session was lost is expected to return 1
            // rather than throw.
            Assert.Equal(1, perdida.ProgramLogin(new object[] { "usuario", "clave" }, out dataOut, out error));
        }

        [Fact]
        public void Dispose_CierraElCanal()
        {
            var girsw = Conectar();
            girsw.Dispose();
            // After Dispose, any further call is expected to throw a COMException.
            Assert.Throws<COMException>(() => girsw.BuscarFechaServidor());
        }
    }
}
