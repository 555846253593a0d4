/*
 * Blinks the sibling UISprite. iTween ping-pongs a value between 0.3 and 1 every half second, and
 * SetIconAlpha writes that value into the sprite's alpha. OnDestroy stops the tween and sets alpha
 * back to full.
 */
using UnityEngine;
using System.Collections;

public class SpriteBlink : MonoBehaviour
{
    private UISprite sprite;

    void Start()
    {
        sprite = GetComponent<UISprite>();

        if (sprite == null)
        {
            RacingLog.Log("Sprite blinker can't find UISprite");
            return;
        }
        
        Hashtable iTweenHashtable = new Hashtable();
        
        iTweenHashtable.Add("looptype", iTween.LoopType.pingPong);
        iTweenHashtable.Add("time", 0.5f);
        
        iTweenHashtable.Add("from", 0.3f);
        iTweenHashtable.Add("to", 1f);
        
        // iTween calls this method by name with each value, so renaming SetIconAlpha stops the
        // blink.
        iTweenHashtable.Add("onupdate", "SetIconAlpha");
        
        iTween.ValueTo(gameObject, iTweenHashtable);
    }
    
    private void SetIconAlpha(float val)
    {
        Color tempColor = sprite.color;
        
        tempColor.a = val;
        
        sprite.color = tempColor;
    }

    void OnDestroy()
    {
        iTween.Stop(gameObject);
        
        Color tempColor = sprite.color;
        tempColor.a = 1;
        sprite.color = tempColor;
    }
}
