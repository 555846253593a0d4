/*
 * Popup window base with a header, an info text and two buttons. SetLabel, SetInfo and
 * SetButtonText treat their arguments as localization keys and show the translated text, and
 * SetButtonCallback binds the actions the buttons run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BasePopupWindowUgui : MonoBehaviour
{
    public Text headerText;
    public Text infoText;

    public Text okButtonText;
    public Text cancelButtonText;

    public Button okButton;
    public Button cancelButton;

    /// <summary>
    /// Clears the listeners that SetButtonCallback set.
    /// </summary>
    void OnDestroy()
    {
        okButton.onClick.RemoveAllListeners();
        cancelButton.onClick.RemoveAllListeners();
    }
    
    public void SetLabel( string header )
    {
        if( headerText != null )
        {
            headerText.text = Localization.instance.Get( header );
        }
    }

    public void SetInfo( string info )
    {
        if( infoText != null )
        {
            infoText.text = Localization.instance.Get( info );
        }
    }

    /// <summary>
    /// Removing the old listeners first means repeated calls replace the actions instead of
    /// stacking them; the lambdas call ok and cancel only when clicked, so a null action fails at
    /// click time.
    /// </summary>
    public virtual void SetButtonCallback( Action ok, Action cancel )
    {
        okButton.onClick.RemoveAllListeners();
        cancelButton.onClick.RemoveAllListeners();
        okButton.onClick.AddListener(() => { ok(); });
        cancelButton.onClick.AddListener(() => { cancel(); });
    }

    public virtual void SetButtonText( string ok, string cancel )
    {
        okButtonText.text = Localization.instance.Get( ok );
        cancelButtonText.text = Localization.instance.Get( cancel );
    }
}
