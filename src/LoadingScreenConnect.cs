/*
 * Loading screen that, 5 seconds after it starts, changes its label to the
 * check-your-internet-connection text.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreenConnect : LoadingScreenBase
{
	[SerializeField] private UILocalize label;
	// Use this for initialization
	protected override void Start()
	{
		base.Start();
		StartCoroutine(ShowConnectionProblem());
	}
	
	private IEnumerator ShowConnectionProblem()
	{
		yield return new WaitForSeconds(5.0f);
		label.key = "UI_LABEL_CHECK_YOUR_INTERNET_CONNECTION";
		label.Localize();
	}
}
