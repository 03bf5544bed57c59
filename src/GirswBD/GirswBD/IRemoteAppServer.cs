//--------------------------------------------------------
// Archivo  : GirswBD/IRemoteAppServer.cs
//--------------------------------------------------------
using System;
using System.Runtime.InteropServices;

namespace KNmGirswBD
{
	/// <summary>
	/// COM exposes this interface under the fixed GUID, so COM clients bound to that interface ID
	/// depend on it and on the member order staying unchanged.
	/// </summary>
	[ComVisible(true), Guid("FD0A37AA-6956-456F-891A-29F0961C6B20")]
	public interface IRemoteAppServer
    {  		 
        void Set_Appserver(string servidor, string puerto);
        /// <summary>
        /// Returns an int status, and the implementation treats 1 as a failed login, with the
        /// reason given in p_txtError.
        /// </summary>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError) ;
        int Generic(object pDataIN, out object pDataOUT);
        System.DateTime BuscarFechaServidor();                
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
