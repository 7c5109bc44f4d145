/*
 * Finds the sibling Reporter in Awake and forwards each OnGUI call to it.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour 
{
	
	private Reporter reporter;
	
	// Use this for initialization
	void Awake () 
	{
		reporter = gameObject.GetComponent<Reporter>();
	}
	
	void OnGUI()
	{
		reporter.OnGUIDraw();
	}
}
