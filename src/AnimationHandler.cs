/*
 * Calls, by reflection, the parameterless instance method named by an animation event, on the
 * controller or on the view when no controller is set.
 */
using UnityEngine;

public class AnimationHandler : MonoBehaviour {
	[SerializeField] private GameKit.Controller controller;
	[SerializeField] private View view;
	
	public void Attach(string functionName) {
		object caller;
		if(controller != null) {
			caller = controller;
		} else {
			caller = view;
		}
		
		System.Type type = caller.GetType();
		try {
			type.InvokeMember(functionName,
					System.Reflection.BindingFlags.InvokeMethod
					| System.Reflection.BindingFlags.Public
					| System.Reflection.BindingFlags.NonPublic
					| System.Reflection.BindingFlags.Instance,
					null, caller, new object[0]);
		}
		catch(System.MissingMethodException e) {
			// A missing method is logged and swallowed instead of thrown.
			Debug.LogError(e);
			Debug.Log(controller + ":" + functionName);
		}
	}
}
