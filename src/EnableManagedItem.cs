/*
 * Greys out a UI label or sprite on the same object: Awake records its current color, and Enable
 * switches between that color and disabledColor. When both components exist, only the label is
 * used.
 */
using UnityEngine;

public class EnableManagedItem : MonoBehaviour
{
    public Color disabledColor;

    Color defaultColor;

    UILabel     label;
    UISprite    sprite;

    void Awake()
    {
        label   = GetComponent<UILabel>();
        sprite  = GetComponent<UISprite>();

        if( label != null )
        {
            defaultColor = label.color;
        }
        else if( sprite != null )
        {
            defaultColor = sprite.color;
        }
    }

    public void Enable( bool isEnabled )
    {
        ChangeColor( isEnabled );
    }

    void ChangeColor( bool isEnabled )
    {
        Color newColor = isEnabled ? defaultColor : disabledColor;

        if( label != null )
        {
            label.color = newColor;
        }
        else if( sprite != null )
        {
            sprite.color = newColor;
        }
    }
}
