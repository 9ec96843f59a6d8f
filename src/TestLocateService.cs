/*
 * Test driver for LocateService. Its click handlers switch to the three test controllers, pass one
 * shared TestParam and log whether each switch succeeded. Update logs on every frame while a
 * switch is running.
 */
using UnityEngine;

    public class TestLocateService : MonoBehaviour
    {
    	
	    private TestParam param;
	    
	    void Start()
	    {
	        // The same instance goes with every switch, so the count builds up across clicks; only
	        // onClick1 increments it.
	        param = new TestParam ();
	    }
	    
	    void Update ()
	    {
	      	// Looks the service up by GameObject name on every frame.
	      	GameKit.LocateService locateService = GameKit.ServiceUtil.Service<GameKit.LocateService> ();
	        if (locateService.isSwitching) {
	        	Debug.Log ("isSwitching");
	        }
	    }
	    
	    public void onClick1(){
	    	param.countup();
	    	GameKit.LocateService locateService = GameKit.ServiceUtil.Service<GameKit.LocateService>();
			locateService.switchController ("TestScene1Controller", param, (_isComplete) => {
				if (_isComplete) {
					Debug.Log ("TestScene1Controller : switching success");
				} else {
					Debug.Log ("TestScene1Controller : switching false");
				}
			});
	    }
	    
	    public void onClick2(){
	    	GameKit.LocateService locateService = GameKit.ServiceUtil.Service<GameKit.LocateService>();
			locateService.switchController ("TestScene2Controller", param, (_isComplete) => {
				if (_isComplete) {
					Debug.Log ("TestScene2Controller : switching success");
				} else {
					Debug.Log ("TestScene2Controller : switching false");
				}
			});
	    }
	    
	    /// <summary>
	    /// TestScene3Controller returns false from OnLSWillResume, so this callback always logs
	    /// failure.
	    /// </summary>
	    public void onClick3(){
	    	GameKit.LocateService locateService = GameKit.ServiceUtil.Service<GameKit.LocateService>();
			locateService.switchController ("TestScene3Controller", param, (_isComplete) => {
				if (_isComplete) {
					Debug.Log ("TestScene3Controller : switching success");
				} else {
					Debug.Log ("TestScene3Controller : switching false");
				}
			});
	    }
	    
	    
    }
