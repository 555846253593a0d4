/*
 * Full-screen dimming sprite. It fades its alpha toward the prefab alpha while visible and toward
 * zero while hidden. It also rescales itself to cover the screen whenever the resolution changes.
 * Show and Hide only flip a flag that Update reads each frame.
 */
using UnityEngine;

public class PopupDarkBG : MonoBehaviour
{
    /// <summary>
    /// Start at the prefab's alpha instead of fading in from transparent.
    /// </summary>
    public bool darkOnInit;//делает бэкграунд таким же темным как вначале

    Color defaultColor;
    Color invisColor;
    UISprite sprite;
    /// <summary>
    /// Starts true, so a background that begins transparent fades in on its first frames.
    /// </summary>
    bool isVisible = true;

    public float alphaTransitionSpeed = 10;

    //самый дальний объект в окне
    public float zOffset = -100;

    float lastScreenWidth;
    float lastScreenHeight;

    void Awake()
    {
        sprite = GetComponent<UISprite>();
        defaultColor = sprite.color;
        if(darkOnInit)
        {
            sprite.color = defaultColor;
        }
        else
        {
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);
        }
    }

    void Start()
    {
        SetPosition();
    }

    void Update()
    {
        if(isVisible)
        {
            // The fade eases by a fraction of the remaining gap each frame, scaled by
            // alphaTransitionSpeed.
            if(sprite.color.a < defaultColor.a)
            {
                float newAlpha = Mathf.Lerp(sprite.color.a, defaultColor.a, Time.deltaTime * alphaTransitionSpeed);
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, newAlpha);
            }
        }
        else
        {
            if(sprite.color.a > 0)
            {
                float newAlpha = Mathf.Lerp(sprite.color.a, 0, Time.deltaTime * alphaTransitionSpeed);
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, newAlpha);
            }
        }

        // Resizing is redone only when the pixel size differs from the last applied one.
        if(Screen.width != lastScreenWidth || Screen.height != lastScreenHeight)
        {
            SetPosition();
        }
    }

    void SetPosition()
    {
        // Scale is ten times the screen size in pixels; e.g. 1920x1080 gives 19200x10800.
        transform.localScale = new Vector3(Screen.width * 10, Screen.height * 10, 1);
        transform.localPosition = new Vector3(0, 0, zOffset);

        lastScreenWidth = Screen.width;
        lastScreenHeight = Screen.height;
    }

    public void Show()
    {
        isVisible = true;
    }

    public void Hide()
    {
        isVisible = false;
    }

}
