//--------------------------------------------------------
// Archivo  : stubs/KNmGirswWCF/ServicioKNmGirsw.cs
// Stand-in for the Kactus application server: answers each
// operation of IKNmGirswWCF from the arguments it receives.
//--------------------------------------------------------
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using KNmGirswBD.ServiceReference;

namespace KNmGirswWCF
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class ServicioKNmGirsw : IKNmGirswWCF
    {
        private bool sesionIniciada;
        private readonly List<string> proveedores = new List<string>();

        private static string Unir(object valor)
        {
            var arreglo = valor as Array;
            return arreglo == null ? Convert.ToString(valor) : string.Join(",", arreglo.Cast<object>());
        }

        private static void Fallar(string texto)
        {
            throw new FaultException(new FaultReason(texto), new FaultCode("Sender"));
        }

        // Prints the call and answers with the operation's name and its arguments joined by |.
        private string Atender(string operacion, params object[] argumentos)
        {
            string texto = string.Join("|", new[] { operacion }.Concat(argumentos.Select(Unir)));
            Console.WriteLine(texto);
            if (!sesionIniciada && operacion != "ProgramLogin")
            {
                Fallar("Sesión no iniciada");
            }
            return texto;
        }

        private string AtenderProveedor(string operacion, string ProviderName, params object[] argumentos)
        {
            string texto = Atender(operacion, new object[] { ProviderName }.Concat(argumentos).ToArray());
            if (!proveedores.Contains(ProviderName))
            {
                proveedores.Add(ProviderName);
            }
            return texto;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            AtenderProveedor("AS_ApplyUpdates", ProviderName, Delta, MaxErrors);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            RecsOut = Params == null ? 0 : Params.Length;
            return AtenderProveedor("AS_GetRecords", ProviderName, Count, Options, CommandText, Params);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            return AtenderProveedor("AS_DataRequest", ProviderName, (object)Data);
        }

        public object AS_GetProviderNames()
        {
            Atender("AS_GetProviderNames");
            return string.Join(",", proveedores);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            return AtenderProveedor("AS_GetParams", ProviderName);
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            return AtenderProveedor("AS_RowRequest", ProviderName, Row, RequestType);
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Params = AtenderProveedor("AS_Execute", ProviderName, CommandText, Params);
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Atender("ProgramLogin", (object)pDataIN);
            if (pDataIN == null || pDataIN.Length == 0 || string.IsNullOrEmpty(Convert.ToString(pDataIN[0])))
            {
                pDataOUT = new object[0];
                pStError = "Usuario requerido";
                return 1;
            }
            sesionIniciada = true;
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Atender("Generic", (object)pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Atender("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Atender("ActualizarSalidas", pStCodProg);
            if (string.IsNullOrEmpty(pStCodProg))
            {
                Fallar("Programa requerido");
            }
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Atender("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma.Select(programa => (object)string.Join("|", programa, pStParams, pStTipUsua, pStCodUsua)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Atender("GenerarRMT", (object)pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Atender("AsignaEmpresa", (object)pDataIN);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Atender("EjecutarSQL", (object)pDataIN);
            if (pDataIN.Length == 0 || string.IsNullOrEmpty(Convert.ToString(pDataIN[0])))
            {
                pDataOUT = new object[0];
                pStError = "Sentencia vacía";
                return 1;
            }
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }
    }
}
