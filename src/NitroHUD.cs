/*
 * Nitro gauge for the dashboard. SetTarget subscribes to a CarNitro's events; each value change
 * stores the level that Update eases the pointer toward, and the same handler picks the status
 * icon state and writes the two-digit charge count. When nitro is disabled, the count pulses for
 * two seconds.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NitroHUD : BaseDashboardHUD
{
    public NitroStatusIcon statusIcon;
    public Text nitroCount;

    public float maxValueDegree = -161f;

    Vector3 nitroCountOrigScale;

    private CarNitro nitro;
    private float curValue = 0f;

    void Awake()
    {
        nitroCountOrigScale = nitroCount.transform.localScale;
    }

    void Update()
    {
        if( pointer != null )
        {
            RotatePointer( curValue );
        }
    }

    public void SetTarget( CarNitro nitro )
    {
    	// Handlers are attached only on the first call; later calls just switch the stored
    	// reference and refresh the display.
    	if( this.nitro == null )
    	{
    		nitro.onNitroValueChanged += ChangeNitroValue;
			nitro.onNitroOffLocal += OnNitroStop;
			nitro.onNitroDisabled += OnNitroDisabled;
    	}

        this.nitro = nitro;

		ChangeNitroValue( nitro.GetCurrentValueAbsolute() );
    }
    
    void OnDestroy()
    {
        if( nitro != null )
        {
    		nitro.onNitroValueChanged -= ChangeNitroValue;
            nitro.onNitroOffLocal -= OnNitroStop;
	    	nitro.onNitroDisabled -= OnNitroDisabled;
        }
    }
    
    void ChangeNitroValue( float val )
    {
        curValue = val;

        float restrictedValue = nitro.GetCurrentValueRestricted();

    	// The checks run in priority order, so full beats empty, regen and active; if none match,
    	// the icon keeps its previous state.
    	if( nitro.IsFullNitro )
    	{
			statusIcon.ChangeState( NITRO_STATUS.FULL );
    	}
    	else
		if( restrictedValue == 0 )
		{
			statusIcon.ChangeState( NITRO_STATUS.EMPTY );    		
    	}
    	else
    	if( nitro.IsRegenerating() )
    	{
			statusIcon.ChangeState( NITRO_STATUS.REGEN );
    	}
    	else
		if( nitro.IsActive )
		{
			statusIcon.ChangeState( NITRO_STATUS.ACTIVE );
    	}

     	int amount = nitro.NitroAmount;

     	// Single digits are padded, so 7 shows as "07".
     	if( amount < 10 )
     	{
            nitroCount.text = "0" + amount;
        }
        else
        {
            nitroCount.text = amount.ToString();
        }

        Color c = nitroCount.color;

        // A zero count is drawn at half opacity.
        if( amount == 0 )
        {
            c.a = 0.5f;
        }
        else
        {
            c.a = 1f;
        }

        nitroCount.color = c;
    }

    void OnNitroStop( float val )
	{
		// Stopping with charge left shows idle, otherwise empty.
		if( val > 0 )
		{
			statusIcon.ChangeState( NITRO_STATUS.IDLE );
		}
		else
		{
			statusIcon.ChangeState( NITRO_STATUS.EMPTY );
		}
	}

	void OnNitroDisabled()
    {
        // Any tween on this object blocks a new pulse, so repeated disable events within the two
        // seconds don't stack.
        if( iTween.Count( gameObject ) != 0 )
        {
            return;
        }

        Hashtable hash = new Hashtable();
        hash.Add( "looptype", iTween.LoopType.pingPong );
        hash.Add( "time", 0.1f );
        hash.Add( "from", 1.0f );
        // Scale swings between 1 and 1.2 every 0.1 s, and SetLabelScale sets alpha to 1/val, so at
        // 1.2 the count fades to about 0.83.
        hash.Add( "to", 1.2f );
        hash.Add( "onupdate", "SetLabelScale" );

        iTween.ValueTo( gameObject, hash );

        Invoke( "StopTween", 2f );
    }

    void SetLabelScale( float val )
    {
        nitroCount.transform.localScale = nitroCountOrigScale * val;
        nitroCount.color = new Color( nitroCount.color.r, nitroCount.color.g, nitroCount.color.b, 1f / val );
    }

    void StopTween()
    {
        nitroCount.transform.localScale = nitroCountOrigScale;
        // Restores the original scale; iTween.Stop ends every tween on this object.
        iTween.Stop( gameObject );
    }
}
