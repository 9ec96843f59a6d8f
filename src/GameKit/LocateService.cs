/*
 * Switches between controllers on a coroutine; each controller lives in its own scene, loaded
 * additively. Two serialized lists pair controller names with scene names by index. A switch loads
 * the target's scene if needed and finds the GameObject named after the controller. It then asks
 * that controller whether it will resume. On success, every other loaded controller is stopped and
 * deactivated, the target is resumed, and the others get OnLSDestroy. switchController sets the
 * parameter and the completion callback as fields, and the coroutine steps read them later.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace GameKit
{
    public class LocateService : MonoBehaviour
    {
	    [SerializeField]
	    private List<string> controllerNameList;
	    [SerializeField]
	    private List<string> sceneNameList;
	    [SerializeField]
	    private string firstController;
	    
	    /// <summary>
	    /// Both maps use the controller name as key; a null GameObject entry means that
	    /// controller's scene has not been loaded yet.
	    /// </summary>
	    private Dictionary<string, string> sceneNameDictionary = new Dictionary<string, string>();
	    private Dictionary<string, GameObject> controllerDictionary = new Dictionary<string, GameObject>();
	    private AsyncOperation operation;
	    private object parameterObject;
	    
	    private bool isWillResumeComplete;
	    public bool isSwitching { get; private set; }
	    private Action<bool> switchingCompletion;
	    
	    private void Start ()
	    {
		    // The two lists pair up by position: names [A, B] with scenes [SA, SB] map A to SA. A
		    // repeated name makes Dictionary.Add throw.
		    foreach (string controllerName in controllerNameList)
		    {
			    controllerDictionary.Add (controllerName, null);
			    sceneNameDictionary.Add (controllerName, sceneNameList[controllerNameList.IndexOf(controllerName)]);
		    }
		    
		    // Switches to the configured first controller at startup; the callback ignores the
		    // result.
		    switchController (firstController, null, (bool _isFirstSwitchingCompletion) => {
		    });
	    }
	    
	    private void Update ()
	    {
	    
	    }
	    
	    /// <summary>
	    /// controllerName must be one of the names in controllerNameList, or the dictionary lookups
	    /// throw KeyNotFoundException. The outcome comes back only through completion.
	    /// </summary>
	    public void switchController(string controllerName, object param, System.Action<bool> completion)
	    {
		    parameterObject = param;
		    this.switchingCompletion = completion;
		    
		    StartCoroutine("CoroutineEntry", controllerName);
	    }
	    
	    private bool isLoaded(string controllerName)
	    {
		    bool result = false;
		    if (controllerDictionary[controllerName] != null)
		    {
			    result = true;
		    }
		    return result;
	    }
	    
	    /// <summary>
	    /// The steps run in a fixed order: loading finishes before willResume looks up the object,
	    /// and other controllers are stopped only after the target agrees to resume.
	    /// </summary>
	    private IEnumerator CoroutineEntry(string controllerName)
	    {
		    beginSwitching ();
		    
		    yield return StartCoroutine ("loadController", controllerName);
	        yield return StartCoroutine ("willResumeController", controllerName);
		    
		    // This stays false if the target never loaded or if its OnLSWillResume returned false.
		    if(isWillResumeComplete){
		    	stopOtherController (controllerName);
				resumeController (controllerName);
				yield return StartCoroutine("destroyOtherController", controllerName);
				endSwitching(true, controllerName);
		    } else {
		        endSwitching (false, controllerName);
		    }

	    }
	    
	    private void initSwitchState(){
	    	isWillResumeComplete = false;
	    }
	    
	    private void beginSwitching(){
		    isSwitching = true;
		    initSwitchState ();
	    }
	    
	    /// <summary>
	    /// completion runs while isSwitching is still true; on failure, rollBackSwitch runs after
	    /// the callback.
	    /// </summary>
	    private void endSwitching(bool isSwitchingComplete, string controllerName){
		    switchingCompletion (isSwitchingComplete);
		    isSwitching = false;
		    initSwitchState ();
		    if (!isSwitchingComplete) {
			    rollBackSwitch (controllerName);
		    }
	    }
	    
	    /// <summary>
	    /// Undoes the SetActive(true) from willResumeController; the other controllers were never
	    /// stopped, so they keep their state.
	    /// </summary>
	    private void rollBackSwitch(string controllerName){
		    GameObject controllerObject = controllerDictionary[controllerName];
			controllerObject.SetActive(false);
	    }
	    
	    private IEnumerator loadController(string controllerName)
	    {
	    	if (!isLoaded(controllerName))
	        {
		        string sceneName = sceneNameDictionary[controllerName];
		        // Adds the scene to the scenes already loaded, then polls every frame until
		        // loading is done.
		        operation = Application.LoadLevelAdditiveAsync(sceneName);
		        while(!operation.isDone) { yield return null; }
		        
		        // GameObject.Find returns only active objects with exactly this name, so the
		        // controller's object must be active in the loaded scene.
		        while(GameObject.Find(controllerName) == null) { yield return null; }
		        GameObject controllerObject = GameObject.Find(controllerName);
		        controllerDictionary[controllerName] = controllerObject;
		        
	        }
	        
	    }
	    
	    private IEnumerator willResumeController(string controllerName)
	    {
		    if(isLoaded(controllerName)){
				GameObject controllerObject = controllerDictionary [controllerName];
				Controller controllerScript = controllerObject.GetComponent<Controller> ();
				// The object is activated before it is asked; if it refuses, rollBackSwitch
				// deactivates it again.
				controllerObject.SetActive (true);
				isWillResumeComplete = controllerScript.OnLSWillResume (parameterObject);
			}
			yield return null;
	    }
	    
	    private void resumeController(string controllerName)
	    {
		    if(isLoaded(controllerName)){
				GameObject controllerObject = controllerDictionary [controllerName];
				Controller controllerScript = controllerObject.GetComponent<Controller> ();
				controllerScript.OnLSResume ();
			}
	    }
	    
	    private void stopOtherController(string controllerName)
	    {
	    
	    	foreach(KeyValuePair<string, GameObject> controllerKV in controllerDictionary)
	        {
		        if (!controllerKV.Key.Equals (controllerName) && isLoaded (controllerKV.Key)) {
			        GameObject controllerObject = controllerKV.Value;
			        Controller controllerScript = controllerObject.GetComponent<Controller> ();
			        // OnLSStop runs before the object is deactivated.
			        controllerScript.OnLSStop ();
			        controllerObject.SetActive (false);
		        }
	        }
	    }
	    
	    private IEnumerator destroyOtherController(string controllerName)
	    {
		    // The other controllers get OnLSDestroy, but their objects and dictionary entries
		    // stay, so a later switch back to one of them skips loading.
		    foreach (KeyValuePair<string, GameObject> kvp in controllerDictionary)
		    {
			    if (!kvp.Key.Equals (controllerName) && isLoaded (kvp.Key)) {
				    GameObject controllerObject = kvp.Value;
				    Controller controllerScript = controllerObject.GetComponent<Controller> ();
				    controllerScript.OnLSDestroy ();
			    }
		    }
		    yield return null;
	    }
    }
}
