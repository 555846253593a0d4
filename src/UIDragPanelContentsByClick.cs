/*
 * On click, springs the draggable panel horizontally so its x becomes the negative of this
 * object's local x, keeping its y and z.
 */
using UnityEngine;

public class UIDragPanelContentsByClick : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;
    [SerializeField, HideInInspector]
    private UIPanel panel;

    private void Awake()
    {
        // Migrates a serialized panel reference by reusing or adding its UIDraggablePanel, then
        // clears panel so this runs once.
        if (this.panel != null)
        {
            if (this.draggablePanel == null)
            {
                this.draggablePanel = this.panel.GetComponent<UIDraggablePanel>();
                if (this.draggablePanel == null)
                {
                    this.draggablePanel = this.panel.gameObject.AddComponent<UIDraggablePanel>();
                }
            }
            this.panel = null;
        }
    }

    private void Start()
    {
        // Falls back to the nearest UIDraggablePanel among the parents.
        if (this.draggablePanel == null)
        {
            this.draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(base.gameObject);
        }
    }

    private void OnClick()
    {
        if (this.draggablePanel != null)
        {
            // An item at local x 300 sends the panel to x -300; 10 is the spring strength.
            SpringPanel.Begin(this.draggablePanel.gameObject, new Vector3(-base.transform.localPosition.x, this.draggablePanel.transform.localPosition.y, this.draggablePanel.transform.localPosition.z), 10f);
        }
    }
}
