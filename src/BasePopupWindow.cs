/*
 * Popup window base that shows localized header and info text and keeps those labels at a constant
 * on-screen size. Awake records the window scale and each label's starting scale. In Start, and
 * again whenever Update sees the window's localScale change, each stored label scale is divided by
 * the window scale. OnShow and OnHide call optional callbacks, and Close hides the screen through
 * ScreensManager.
 */
using UnityEngine;
using System;

public class BasePopupWindow : MonoBehaviour 
{
    public UILabel headerText;
    public UILabel infoText;

    public Action OnHideAction;
    public Action OnShowAction;

    private Vector3 lastScale;
    private Vector3 originalHeaderScale;
    private Vector3 originalInfoScale;

    protected virtual void Awake()
    {
        lastScale = gameObject.transform.localScale;
        if (headerText != null)
        {
            originalHeaderScale = headerText.transform.localScale; 
        }
        if (infoText != null)
        {
            // MakePixelPerfect runs before the scale is recorded, so the info label's reference
            // scale is its pixel-perfect one.
            infoText.MakePixelPerfect();
            originalInfoScale = infoText.transform.localScale;
        }
    }

    protected virtual void Start()
    {
        SetWindowScale();
    }

    protected virtual void OnDestroy()
    {
        
    }

    void Update()
    {
        // Comparing with lastScale means labels are rescaled only on frames where the window scale
        // actually changed.
        if (lastScale != gameObject.transform.localScale) 
        {
            lastScale = gameObject.transform.localScale;
            SetWindowScale();
        }
    }

    public void SetText(string header, string text)
    {
        if (headerText != null)
        {
            headerText.text = Localization.instance.Get(header);
        }
        if (infoText != null)
        {
            infoText.text = Localization.instance.Get(text);
        }
    }

    public void SetLabel(string header)
    {
        if (headerText != null)
        {
            headerText.text = Localization.instance.Get(header);
        }
    }

    public void SetInfo(string info)
    {
        if (infoText != null)
        {
            infoText.text = Localization.instance.Get(info);
        }
    }

    protected virtual void SetWindowScale()
    {
        ScaleHeader();
        ScaleInfo();
    }

    private void ScaleHeader()
    {
        ScaleText(headerText, originalHeaderScale);
    }

    private void ScaleInfo()
    {
        ScaleText(infoText, originalInfoScale);
    }

    private void ScaleText(UILabel target, Vector3 originalScale)
    {
        if (target != null)
        {
            // Example: a stored label scale of (2,2,1) in a window scaled (0.5,0.5,1) becomes
            // (4,4,1), so label times window stays 2; z is always set to 1.
            target.transform.localScale = new Vector3(originalScale.x / this.transform.localScale.x, originalScale.y / this.transform.localScale.y, 1.0f);   
        }
    }

    public void OnShow()
    {
        ActionsUtil.TryCall(OnShowAction);
    }

    public void OnHide()
    {
        ActionsUtil.TryCall(OnHideAction);
    }

    public void Close()
    {
        ScreensManager.instance.HideScreen(GetComponent<CustomPanelManager>());
    }
}
