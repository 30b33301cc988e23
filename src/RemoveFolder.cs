/*
 * At start, deletes a configured folder and everything in it under the persistent data path. This
 * happens only on platforms listed in useOn and only if the folder exists.
 */
using UnityEngine;
using System.IO;

public class RemoveFolder : MonoBehaviour 
{
    [SerializeField]
    private string folder;

    [SerializeField]
    private RuntimePlatform[] useOn;

    private string path
    {
        get
        {
            return Application.persistentDataPath + "/" + folder;
        }
    }

    private void Start() 
    {
        // IndexOf returns -1 when the current platform is not in the list.
        bool use = System.Array.IndexOf( useOn, Application.platform ) >= 0;

        if ( use && Directory.Exists( path ) )
        {
            Directory.Delete( path, true );
        }
    }
}
