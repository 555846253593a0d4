/*
 * Colors a nitro status image by state. ChangeState ignores repeats and otherwise restarts iTween:
 * idle, empty and full get a one-shot 0.2 s fade from the color shown at the switch, while active
 * and regen ping-pong every 0.1 s between two fixed colors. UpdateColor applies the lerp on each
 * tween step.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NitroStatusIcon : MonoBehaviour
{
    public Color fullColor;
    public Color emptyColor;
    public Color regenColor;
    public Color idleColor;
    public Color activeColor;

    public float blinkFrequence = 0.1f;
    
    private NITRO_STATUS state;
	private Image icon;
	
	private Color lastColor;

    void Start()
    {
        icon = GetComponent<Image>();

        ChangeState( NITRO_STATUS.FULL );
    }

    public void ChangeState( NITRO_STATUS state )
    {
        if( this.state == state )
        {
            return;
        }

        this.state = state;

        UpdateState();
    }

    void UpdateState()
    {
        // Stopping first keeps an earlier looping blink from fighting the new tween.
        iTween.Stop( gameObject );

        Hashtable hash = new Hashtable();

        if( state == NITRO_STATUS.EMPTY || state == NITRO_STATUS.FULL || state == NITRO_STATUS.IDLE )
        {
            hash.Add( "time", 0.2f );
            hash.Add( "from", 0.0f );
            hash.Add( "to", 1.0f );
            hash.Add( "onupdate", "UpdateColor" );
        }
        else
        {
            hash.Add( "looptype", iTween.LoopType.pingPong );
            hash.Add( "time", 0.1f );
            hash.Add( "from", 0.0f );
            hash.Add( "to", 1.0f );
            hash.Add( "onupdate", "UpdateColor" );
        }

        iTween.ValueTo( gameObject, hash );
        // lastColor is the starting color that UpdateColor uses for the fading states.
        lastColor = icon.color;
    }

    void UpdateColor( float val )
    {
        Color toColor = Color.black;
        Color fromColor = Color.black;

        switch( state )
        {
            case NITRO_STATUS.FULL:
                toColor = fullColor;
				fromColor = lastColor;
                break;
            case NITRO_STATUS.EMPTY:
                toColor = emptyColor;
				fromColor = lastColor;
                break;
            case NITRO_STATUS.IDLE:
                toColor = idleColor;
				fromColor = lastColor;
                break;
            case NITRO_STATUS.ACTIVE:
				// Active blinks between fullColor and activeColor, and regen between idleColor and
				// regenColor.
				fromColor = fullColor;
                toColor = activeColor;
                break;
            case NITRO_STATUS.REGEN:
				fromColor = idleColor;
                toColor = regenColor;
                break;
        }

        icon.color = Color.Lerp( fromColor, toColor, val );
    }
}
