using UnityEngine;

public partial class Global
{
	/// <summary>
	/// Folder for the save files, with a trailing slash; found once.
	/// </summary>
	public static string GetDocumentsPath(){
		if( !getLocation ){
			getLocation = true;
			documentsPath = Application.persistentDataPath + "/";
		}
		return documentsPath;
	}
}
