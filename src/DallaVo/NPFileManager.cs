/*
 * Returns Unity's data folder, and a Documents path built by trimming the data path and appending
 * /Documents.
 */
using UnityEngine;

namespace DallaVo
{
	public class NPFileManager : MonoBehaviour {
	
		public static string privateDirectory() 
	    {
	        return Application.dataPath;
	    }
	
		public static string GetiPhoneDocumentsPath()
		{  
			string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);	
			path = path.Substring(0, path.LastIndexOf('/'));
			return path + "/Documents";
		}
	}
}
