/*
 * Base class for scene controllers; LocateService calls these four lifecycle callbacks while it
 * switches between controllers.
 */
using UnityEngine;

namespace GameKit
{
    public abstract class Controller : MonoBehaviour
    {
	    public abstract bool OnLSWillResume (object parameterObject);
	    public abstract void OnLSResume ();
	    public abstract void OnLSStop ();
	    public abstract void OnLSDestroy ();
 
    }
}
