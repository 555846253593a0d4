/*
 * Moves a draggable panel by a fixed step on drags and on clicks of two arrow objects taken from a
 * CustomStepper. Start wires the arrows for non-dynamic steppers, while dynamic ones stay unwired
 * until SetStepper is called. Drags and arrow clicks both end in Move, which turns a direction
 * into a signed step and hands the target position to CustomStepper.Move. OnDestroy detaches the
 * click handlers.
 */
using System;

using UnityEngine;

[ExecuteInEditMode, AddComponentMenu("NGUI/Interaction/Drag Panel Contents")]
public class UIDragPanelContentsStepper : MonoBehaviour
{
    public GameObject rootObj;
    public GameObject draggablePanel;
    public float step;
    private GameObject arrowLeft;
    private GameObject arrowRight;
    private UIEventListener arrowLeftBtn;
    private UIEventListener arrowRightBtn;

    private void Start()
    {
        if (this.draggablePanel != null)
        {
            CustomStepper stepper = this.draggablePanel.GetComponent<CustomStepper>();
            if (!stepper.isDynamic)
            {
                this.SetStepper(stepper);
            }
        }
    }

    /// <summary>
    /// Each call appends onButtonClick to both arrows' onClick lists, so it should run once per
    /// stepper.
    /// </summary>
    public void SetStepper(CustomStepper stepper)
    {
        if (stepper != null)
        {
            this.draggablePanel = stepper.gameObject;
            this.arrowLeft = stepper.arrowLeft;
            this.arrowRight = stepper.arrowRight;
            this.arrowLeftBtn = UIEventListener.Get(this.arrowLeft);
            this.arrowLeftBtn.onClick = (UIEventListener.VoidDelegate)Delegate.Combine(this.arrowLeftBtn.onClick, new UIEventListener.VoidDelegate(this.onButtonClick));
            this.arrowRightBtn = UIEventListener.Get(this.arrowRight);
            this.arrowRightBtn.onClick = (UIEventListener.VoidDelegate)Delegate.Combine(this.arrowRightBtn.onClick, new UIEventListener.VoidDelegate(this.onButtonClick));
        }
    }

    private void OnDestroy()
    {
        if (this.arrowLeftBtn != null)
        {
            // Delegate.Remove matches by target and method, so a new delegate built from the same
            // method removes one earlier subscription.
            this.arrowLeftBtn.onClick = (UIEventListener.VoidDelegate)Delegate.Remove(this.arrowLeftBtn.onClick, new UIEventListener.VoidDelegate(this.onButtonClick));
        }
        if (this.arrowRightBtn != null)
        {
            this.arrowRightBtn.onClick = (UIEventListener.VoidDelegate)Delegate.Remove(this.arrowRightBtn.onClick, new UIEventListener.VoidDelegate(this.onButtonClick));
        }
    }

    public void DestroyStep()
    {
        this.Enable(false);
        // Deactivating hides the object at once, since Destroy takes effect only at the end of the
        // frame.
        this.rootObj.SetActive(false);
        UnityEngine.Object.Destroy(this.rootObj);
    }

    private void OnDrag(Vector2 delta)
    {
        if (base.enabled && base.gameObject.activeSelf && this.draggablePanel != null)
        {
            // Every drag event triggers one full step, whatever its length.
            this.Move(delta);
        }
    }

    private void OnScroll(float delta)
    {
        if (base.enabled && base.gameObject.activeSelf && this.draggablePanel != null)
        {
        }
    }

    public void Enable(bool isEnabled)
    {
        base.enabled = isEnabled;
    }

    private void Move(Vector2 delta)
    {
        float d = 0f;
        if (!base.enabled)
        {
            return;
        }
        // Only the sign of delta.x matters. A leftward drag gives d = +|step| and moves the panel
        // left; a rightward or zero delta gives d = -|step| and moves it right. With step 200 and
        // x 0, a leftward drag targets x -200.
        if (Vector2.Dot(delta, Vector2.right) < 0f)
        {
            d = Mathf.Abs(this.step);
        }
        else
        {
            d = -Mathf.Abs(this.step);
        }
        Vector3 pos = new Vector3(this.draggablePanel.transform.localPosition.x - d, this.draggablePanel.transform.localPosition.y, this.draggablePanel.transform.localPosition.z);
        // The last argument tells CustomStepper.Move whether the step was leftward (positive d).
        CustomStepper.Move(this.draggablePanel.gameObject, pos, 10f, d > 0f);
    }

    private void onButtonClick(GameObject button)
    {
        Vector2 delta = new Vector2(0f, 0f);
        // The left arrow acts like a rightward drag and moves the panel right by one step, and the
        // right arrow does the reverse; any other button leaves delta zero, which Move also treats
        // as rightward.
        if (button == this.arrowLeft)
        {
            delta.x = 1f;
        }
        else
        {
            if (button == this.arrowRight)
            {
                delta.x = -1f;
            }
        }
        this.Move(delta);
    }
}
