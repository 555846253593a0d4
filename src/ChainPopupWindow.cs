/*
 * After the base window scaling, stretches each chain horizontally in proportion to screen height,
 * the window scale and the UI camera's orthographic size.
 */
using UnityEngine;

public class ChainPopupWindow : BasePopupWindow
{
    public GameObject[] chains;

    protected override void SetWindowScale()
    {
        base.SetWindowScale();
        foreach (GameObject chain in chains)
        {
            // Example: screen height 720, window x scale 2 and orthographic size 1 give 720 / 2 *
            // 1 * 1.1 = 396. y is kept and z is set to 1.
            chain.transform.localScale = new Vector3(Screen.height / base.gameObject.transform.localScale.x * 
                                                                                         UICamera.mainCamera.orthographicSize * 1.1f
                                                                                        , chain.transform.localScale.y, 1);
        }
    }
}
