//--------------------------------------------------------
// Archivo  : GirswBD/KNmGirsw.cs
//--------------------------------------------------------
using System;
using System.Windows;
using System.Runtime.InteropServices;
using KactusDiscovery;
using Midas;
using System.ServiceModel;
namespace KNmGirswBD
{
    using KNmGirswBD.ServiceReference;
    [Guid("9585370E-032A-42BC-88AE-5A32D2BCAC8E"), ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true), ProgId("KNmGirswBD.KNmGirsw")]
    public class KNmGirsw : KNmGirswBD.IRemoteAppServer, Midas.IAppServer, System.IDisposable
    {
        /// <summary>
        /// WCF channel to the service. It stays null until Set_Appserver runs, so that method has
        /// to be called before any other member that uses it.
        /// </summary>
        private IKNmGirswWCF com;
        /// <summary>
        /// Login data from the last ProgramLogin call, replayed by InicializaServer to open a new
        /// session after the channel fails.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Receive the output and the error text of the replayed login. Only the error text is
        /// read, to build the exception when that login returns 1.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Server and port from the last Set_Appserver call, reused by InicializaServer to build a
        /// replacement channel.
        /// </summary>
        private string g_servidor;
        private string g_puerto;
        /// <summary>
        /// A fault from the service is rethrown as a COMException with its message. A communication
        /// error or a timeout instead rebuilds the channel, logs in again and repeats the call
        /// once. Any other exception becomes a COMException whose text starts with the exception's
        /// type name.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result is replaced by DBNull.Value, which reaches COM callers as a null
                // variant instead of an empty one.
                if (result == null)
                {
                    result = System.DBNull.Value;
                }
                return result;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // The repeated call sits inside the catch block, so if it also fails, its
                // exception leaves the method as thrown and not through the clauses below.
                InicializaServer();
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null)
                {
                    result = System.DBNull.Value;
                }
                return result;
            }
            catch (System.TimeoutException)
            {
                InicializaServer();
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null)
                {
                    result = System.DBNull.Value;
                }
                return result;
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Normalizes the COM arguments before the call: a null CommandText becomes an empty
        /// string, and Params is always sent as an object array. For example, a single value 5 goes
        /// out as { 5 }, and DBNull goes out as { "" }. Communication errors and timeouts reconnect
        /// and repeat the call, as in AS_ApplyUpdates.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
            {
                CommandText = "";
            }
            if (Params == System.DBNull.Value)
            {
                Params = "";
            }
            object[] ArgParams;
            // An array passed by the caller is sent as it is, and any other value is wrapped as
            // the single element of a new array.
            if ((Params is object[]) && (System.DBNull.Value.Equals(Params) == false))
            {
                ArgParams = (object[])Params;
            }
            else
            {
                ArgParams = new object[] { Params };
            }
            try
            {
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref ArgParams, ref OwnerData);
                // Whatever the service writes back into ArgParams is not returned. The caller's
                // Params always comes back as an empty string after a successful call.
                Params = "";
                return result;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref ArgParams, ref OwnerData);
                Params = "";
                return result;
            }
            catch (System.TimeoutException)
            {
                InicializaServer();
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref ArgParams, ref OwnerData);
                Params = "";
                return result;
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// DBNull data is sent as { "" }. Any other value must already be an object array, and
        /// because the cast runs before the try block, a value that is not an array raises
        /// InvalidCastException straight to the caller.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] ArgData;
            if (System.DBNull.Value.Equals(Data) == false)
            {
                ArgData = (object[])Data;
            }
            else
            {
                ArgData = new object[] { "" };
            }
            try
            {
                return com.AS_DataRequest(ProviderName, ArgData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Only communication errors reconnect and repeat the call here.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, ArgData);
            }
            catch (System.TimeoutException ex)
            {
                // Unlike AS_ApplyUpdates and AS_GetRecords, a timeout here is not retried. It is
                // reported with the inactivity message, after the exception's type name.
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Uses the same error handling as AS_DataRequest: reconnect and repeat on communication
        /// errors, and the inactivity message on timeouts.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Same error handling as AS_DataRequest, and OwnerData is passed straight through in both
        /// directions.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Same error handling as AS_DataRequest, with Row handed to the service unchanged.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// No retry here. Faults, communication errors and timeouts all end in a COMException, so a
        /// broken session surfaces to the caller even though the read methods reconnect.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // A communication error keeps only its message, without the type name that the
                // other branches put first.
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Spanish text saying the inactivity time was exceeded and asking the user to log in
        /// again. It is appended to exception type names when a call fails on a dead session.
        /// </summary>
        private string MensajeInactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// COM creation needs a public parameterless constructor. No channel exists yet, so
        /// Set_Appserver and then ProgramLogin must run before the other calls.
        /// </summary>
        public KNmGirsw()
        {
        }

        /// <summary>
        /// Rebuilds the session after a channel failure: it opens a new channel to the stored
        /// server and port, then logs in again with g_data_in. ProgramLogin turns communication
        /// errors and timeouts into a return value of 1, so a reconnect that cannot reach the
        /// server ends here as a COMException with that error text, not as the WCF exception.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_servidor, g_puerto);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new System.Runtime.InteropServices.COMException(g_Txterror);
            }
        }

        /// <summary>
        /// Remembers the address for InicializaServer and replaces com with the channel that
        /// ServiceWrapper builds for this server and port.
        /// </summary>
        public void Set_Appserver(string servidor, string puerto)
        { 
            g_servidor = servidor;
            g_puerto = puerto;
            com = new ServiceWrapper<IKNmGirswWCF>(servidor, puerto).Channel; 
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Communication errors and timeouts do not throw. They return 1 with the exception message
        /// in p_txtError, the same failure code that InicializaServer checks for.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Stored before the call, so the data is kept for reconnects even if this login
                // fails. p_data_in must be an object array, or the cast below throws and ends as a
                // COMException.
                g_data_in = p_data_in;
                object[] pDataOUT;
                int ret = com.ProgramLogin((object[])p_data_in, out pDataOUT, out p_txtError);
                p_data_out = pDataOUT;
                return ret;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // p_data_out gets a boxed 0 instead of an array, so callers must check the return
                // value before reading it.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (System.TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
        }
        /// <summary>
        /// DBNull input is sent as { "" }, and any other input must be an object array.
        /// Communication errors and timeouts are not retried but reported with the inactivity
        /// message.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] _pDataIN;
            if (System.DBNull.Value.Equals(pDataIN) == true)
            {
                _pDataIN = new object[] { "" };
            }
            else
            {
                _pDataIN = (object[])pDataIN;
            }

            try
            {
                object[] pDataOUT_o;
                int ret = com.Generic(_pDataIN, out pDataOUT_o);
                pDataOUT = pDataOUT_o;
                return ret;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// This method and the ones after it, up to AsignaEmpresa, do not reconnect. Faults keep
        /// their message, and other failures become a COMException made of the type name, two
        /// spaces, and either the inactivity message or the exception message.
        /// </summary>
        public System.DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// pArrPrograma must be an object array, and the typed output array is handed back to COM
        /// as an object.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] pDataOUT_o;
                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out pDataOUT_o);
                pDataOUT = pDataOUT_o;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }


        /// <summary>
        /// The cast of pDataIN sits inside the try block, so an argument that is not an object
        /// array arrives as a COMException whose text names InvalidCastException.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// pDataIN must be an object array. A wrong type is reported the same way as in GenerarRMT.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Communication errors and timeouts rebuild the session through InicializaServer and
        /// repeat the call once, as in AS_ApplyUpdates. The cast of pDataIN is repeated too, so the
        /// argument must be an object array.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] pDataOUT_o;
                int ret = com.EjecutarSQL((object[])pDataIN, out pDataOUT_o, out pStError);
                pDataOUT = pDataOUT_o;
                return ret;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                object[] pDataOUT_o;
                int ret = com.EjecutarSQL((object[])pDataIN, out pDataOUT_o, out pStError);
                pDataOUT = pDataOUT_o;
                return ret;
            }
            catch (System.TimeoutException)
            {
                InicializaServer();
                object[] pDataOUT_o;
                int ret = com.EjecutarSQL((object[])pDataIN, out pDataOUT_o, out pStError);
                pDataOUT = pDataOUT_o;
                return ret;
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Ends the channel. A faulted channel only allows Abort, since Close on it throws, and a
        /// channel in any other state is closed normally. If Set_Appserver was never called, com is
        /// null, the cast yields null, and nothing happens.
        /// </summary>
        public void Dispose()
        {
            var cli = (IClientChannel)com;

            if (cli != null)
            {
                if (cli.State == CommunicationState.Faulted)
                {
                    cli.Abort();
                }
                else
                {
                    cli.Close();
                }
            }
        }
    }
}
