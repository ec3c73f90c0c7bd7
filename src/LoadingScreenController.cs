/*
 * Component for the loading screen object; its Start and Update do nothing.
 */
using UnityEngine;


public class LoadingScreenController : MonoBehaviour {

	//**********************************************
	// MonoBehaviour interface
	//**********************************************
	private void Start () 
	{
	}
	
	private void Update()
	{
	}
	//**********************************************
}
