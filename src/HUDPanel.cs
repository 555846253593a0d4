/*
 * Slides a HUD panel in and out during a race. It jumps to a hidden spot, offset from where it was
 * placed, and then follows RaceController events. iTween animates a 0..1 value over half a second,
 * and AnimatePanelPosition maps it onto a lerp where 0 is the shown and 1 the hidden position.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HUDPanel : MonoBehaviour 
{
    public RaceController raceCtrl;

    public bool isShowOnStartLight = false;
    public bool isShowOnRaceStart = false;
    
    Vector2 startPosition;
    Vector2 hiddenPosition;
    public Vector2 offset;
    
    RectTransform tr;
    
    bool visible = false;
    
    // Use this for initialization
    void Start () 
    {    
        tr = GetComponent<RectTransform>();
    
        if( tr == null )
        {
            // Without a RectTransform the panel subscribes to nothing and stays where it is.
            return;
        }

        startPosition = tr.localPosition;
        hiddenPosition = startPosition + offset;
    
        InstantHide();

        // isShowOnRaceStart wins over isShowOnStartLight; with neither set, the panel only ever
        // hides.
        if( isShowOnRaceStart )
        {
            raceCtrl.OnRaceBegin += Show;
        }
        else 
        if( isShowOnStartLight )
        {
            raceCtrl.OnStartLightBegin += Show;
            raceCtrl.OnRaceBegin += Hide;
        }
        
        raceCtrl.OnRaceComplete += Hide;
        
        InstantHide();
    }
    
    void OnDestroy()
    {
        // Every handler that Start might have added is removed; removing one that was never added
        // leaves the event unchanged.
        if( raceCtrl != null ) 
        {
            raceCtrl.OnRaceBegin -= Show;
            raceCtrl.OnRaceBegin -= Hide;

            raceCtrl.OnStartLightBegin -= Show;

            raceCtrl.OnRaceComplete -= Hide;
        }
    }
    
    [ContextMenu("Show")]
    void Show() 
    {
        // visible stops a repeated Show from starting a second tween, and Hide uses it the same
        // way.
        if( !visible ) 
        {
            visible = true;

            Hashtable hash = new Hashtable();
       	 	hash.Add( "time", 0.5f );
       	 	hash.Add( "from", 1.0f );
       	 	hash.Add( "to", 0.0f );
       	 	hash.Add( "onupdate", "AnimatePanelPosition" );
       	 
       	 	iTween.ValueTo( gameObject, hash );
        }
    }
    
    [ContextMenu("Hide")]
    void Hide()
    {
        if( visible ) 
        {
            visible = false;

            Hashtable hash = new Hashtable();
       	 	hash.Add( "time", 0.5f );
       	 	hash.Add( "from", 0.0f );
       	 	hash.Add( "to", 1.0f );
       	 	hash.Add( "onupdate", "AnimatePanelPosition" );
       	 
       	 	iTween.ValueTo( gameObject, hash );
        }
    }
    
    void InstantHide() 
    {
        tr.localPosition = hiddenPosition;
    }
    
    void AnimatePanelPosition( float t )
    {
        tr.localPosition = Vector2.Lerp( startPosition, hiddenPosition, t );
    }
}
