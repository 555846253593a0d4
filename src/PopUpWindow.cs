using System;
using UnityEngine;

/// <summary>
/// Attaches the pop up window to the anchor selected by its tag
/// and optionally darkens the background while the window is shown.
/// </summary>
public class PopUpWindow : MonoBehaviour
{
    public enum ANCHOR
    {
        CENTER,
        RIGHT_CENTER
    }

    public ANCHOR anchor;
    public GameObject darkerPrefab;
    public bool isDarkenBG;
    private GameObject darker;

	void Awake ()
	{
        // The tag is the lower-cased enum name plus "Anchor", so RIGHT_CENTER looks for
        // "right_centerAnchor".
        GameObject anchor = GameObject.FindGameObjectWithTag(this.anchor.ToString().ToLower() + "Anchor");

        if(anchor == null) {
            RacingLog.LogError("Can't find anchor with tag " + this.anchor.ToString().ToLower() + "Anchor");
            return;
        }

        // Zero local position and unit scale make the window sit exactly on its anchor.
        transform.parent = anchor.transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    public void OnShow() {
        if (isDarkenBG) {
            // The darkener is created as a sibling under the anchor, at z 1 behind the window.
            darker = NGUITools.AddChild(transform.parent.gameObject, darkerPrefab);
			darker.transform.localPosition = new Vector3(0, transform.position.y, 1);
        }
    }

    public void OnHide() {
        // The darkener fades and destroys itself. The reference kept here is not cleared.
        if (isDarkenBG && darker != null) {
            darker.GetComponent<DarkBG>().Hide();
        }
    }
}
