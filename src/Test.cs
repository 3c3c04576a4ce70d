/*
 * Sets the header label to a fixed 90-second string on Start, in the editor as well as at runtime.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]

public class Test : MonoBehaviour {

	public Text headerText;
	
	void Start()
	{
		headerText.text = "90 秒";
	}
}
