/*
 * Test controller that accepts every resume. It shows its root view on resume, hides it on stop
 * and passes its three buttons on to TestLocateService, which requests the switches.
 */
using UnityEngine;

    public class TestScene2Controller : GameKit.Controller
    {
    	
	    [SerializeField]
	    UILabel countUpLable;
	    [SerializeField]
	    GameObject rootView;
	    
	    void Start()
	    {

	    }
	    
	    void Update ()
	    {

	    }
	    
	    public override bool OnLSWillResume (object parameterObject)
	    {
		    // Returns true without reading the parameter, so a switch to this controller succeeds
		    // once its scene has loaded.
		    return true;
	    }
	    public override void OnLSResume ()
	    {
		    rootView.SetActive (true);
	    }
	    public override void OnLSStop ()
	    {
		    rootView.SetActive (false);
	    }
	    public override void OnLSDestroy ()
	    {
	    
	    }
	    
	    public void onClickScene1(){
		    // Finds the driver by GameObject name each time a button is clicked.
		    TestLocateService test = GameObject.Find ("TestLocateService").GetComponent<TestLocateService>();
		    test.onClick1();
	    }
	    
	    public void onClickScene2(){
		    TestLocateService test = GameObject.Find ("TestLocateService").GetComponent<TestLocateService>();
		    test.onClick2();
	    }
	    
	    public void onClickScene3(){
		    TestLocateService test = GameObject.Find ("TestLocateService").GetComponent<TestLocateService>();
		    test.onClick3();
	    }
    }
