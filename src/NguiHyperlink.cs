/*
 * On click, opens the link in a new browser window through page JavaScript.
 */
using UnityEngine;

public class NguiHyperlink : MonoBehaviour {
	
	public string link;
	
	void OnClick()
	{
		// Escaping backslashes before quotes keeps the link inside the single-quoted JavaScript
		// string.
		string safeLink = (link ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
		Application.ExternalEval ("window.open('" + safeLink + "','" + safeLink + "')");
	}
}
