/*
 * Slides a UIGrid sideways to show the page whose index is the bound number, with each cell as
 * wide as a referenced window.
 */
using EZData;
using UnityEngine;

public class HorizontalPageSwitchingBinding : NguiNumericBinding
{
    private Transform	mTransform;
    private	UICamera	_cam;
	
	private UIGrid		grid;
	
	public UIWindow		widthWindow;

	public override void Awake()
	{
		base.Awake();
		mTransform = this.gameObject.transform;
		grid  = GetComponent<UIGrid>();
		grid.cellWidth = widthWindow.pixelRect.width;
		grid.repositionNow = true;
	}

    Camera cam
    {
        get
        {
            if (_cam == null)
                _cam = NGUITools.FindInParents<UICamera>(gameObject);
            return _cam.camera;
        }
    }

    protected override void ApplyNewValue(double val)
    {
        int localCenter = Mathf.RoundToInt((float)val);
		// Example: value 2.4 rounds to page 2, and with 800-pixel cells the grid tweens over half
		// a second to x = -1600, keeping y and z.
		TweenPosition.Begin(this.gameObject, 0.5f, new Vector3(-localCenter * grid.cellWidth, 
            mTransform.localPosition.y, mTransform.localPosition.z));
    }
}
