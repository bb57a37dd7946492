/*
 * Passes a tk2d button's down, up and press events to Main under this button's ID. A press first
 * runs actionPress when one is assigned.
 */
using UnityEngine;

[RequireComponent (typeof(tk2dButton))]
public class customButton : MonoBehaviour 
{
	public string ID;
	
	public System.Action actionPress;
	
	void Start () 
	{
		tk2dButton button = GetComponent<tk2dButton>();
		
		button.ButtonDownEvent += buttonDownHandler;
		button.ButtonUpEvent += buttonUpHandler;
		button.ButtonPressedEvent += buttonPressHandler;
	}
	
	private void buttonDownHandler(tk2dButton but)
	{
		Main.instance.registerDown(ID);
	}
	
	private void buttonUpHandler(tk2dButton but)
	{
		Main.instance.registerUp(ID);
	}
	
	private void buttonPressHandler(tk2dButton but)
	{
		// The local callback runs before Main's handler.
		if(actionPress != null)
			actionPress();
		
		Main.instance.registerPress(ID);
	}
	
	// Update is called once per frame
	void Update ()
	{	
		
	}
}
