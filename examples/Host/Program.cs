//--------------------------------------------------------
// Archivo  : examples/Host/Program.cs
// Does the Delphi host's part: loads KNmGirsw, logs in and
// reads records through Midas.
// Uso: Host.exe servidor puerto usuario clave proveedor comando
//--------------------------------------------------------
using System;
using KNmGirswBD;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var girsw = new KNmGirsw();
            girsw.Set_Appserver(args[0], args[1]);
            object dataOut;
            string txtError;
            int ret = girsw.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out txtError);
            Console.WriteLine("ProgramLogin: " + ret + " " + txtError);
            // A return of 1 means the login was refused, for example for an empty user; 1 then
            // becomes the process exit code.
            if (ret == 1)
            {
                return 1;
            }
            Console.WriteLine("BuscarFechaServidor: " + girsw.BuscarFechaServidor());
            int recsOut;
            // DBNull.Value stands for no parameters; the tests show it reaching the server as one
            // empty entry, so RecsOut is 1.
            object parametros = DBNull.Value;
            object ownerData = null;
            object datos = girsw.AS_GetRecords(args[4], -1, out recsOut, 0, args[5], ref parametros, ref ownerData);
            Console.WriteLine("AS_GetRecords: " + datos + " RecsOut: " + recsOut);
            // Closes the channel, so any later call on girsw throws COMException.
            girsw.Dispose();
            return 0;
        }
    }
}
