/*
 * Adds to UIDragPanelContents a click that springs the draggable panel to the negative of this
 * object's local x.
 */
using UnityEngine;

public class UIDragPanelContentsCSR : UIDragPanelContents
{
    private void OnClick()
    {
        if (this.draggablePanel != null)
        {
            SpringPanel.Begin(this.draggablePanel.gameObject, new Vector3(-base.transform.localPosition.x, this.draggablePanel.transform.localPosition.y, this.draggablePanel.transform.localPosition.z), 10f);
        }
    }
}
