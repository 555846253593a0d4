/*
 * Rotates a set of transforms about their Y axis by horizontal mouse or touch drags, with damping.
 * LateUpdate measures the pointer's horizontal movement since the last frame and feeds it to one
 * SmoothObject per transform. OnDisable snaps every transform back to the yaw it had in Start.
 */
using UnityEngine;

public class SmoothObjectRotate : MonoBehaviour {
    public Transform[] transforms;
    public Camera uiCamera;

    public float speed = 10.0f;
    public float smoothTime = 0.3f;
    public float speedConstraint = 1f;

    private SmoothObject[] targets;
    private Vector3 lastMousePos;

    private class SmoothObject {
        const float SensitivityCoeff = 0.08f;

        float angle, smooth, velocity;
        Transform target;
        SmoothObjectRotate owner;

        float defaultAngle;

        public SmoothObject(Transform newTransform, SmoothObjectRotate newOwner) {
            owner = newOwner;
            target = newTransform;
            angle = defaultAngle = target.localRotation.eulerAngles.y;
        }

        public void ProcessRotation(float val) {
            // Only drags with the left mouse button held count. A 20-pixel move at speed 10 with a
            // 0.02 s frame adds −20 × 10 × 0.02 × 0.08 = −0.32 degrees.
            angle += (Input.GetKey(KeyCode.Mouse0) && UIHelper.IsClickOnScreen(owner.uiCamera) ? -val * owner.speed * Time.deltaTime : 0f) * SensitivityCoeff;
            smooth = Mathf.SmoothDamp(smooth, angle, ref velocity, owner.smoothTime);
            // RotateTowards caps each frame's turn at speedConstraint degrees, so a large target
            // change is reached over several frames.
            target.localRotation = Quaternion.RotateTowards(
                target.localRotation, 
                Quaternion.Euler(target.eulerAngles.x, smooth, target.eulerAngles.z), 
                owner.speedConstraint
            );
        }

        public void ResetRotation(){
            if (target != null){
                target.localRotation = Quaternion.Euler(target.localRotation.eulerAngles.x, defaultAngle, target.localRotation.eulerAngles.z);
                angle = defaultAngle;
                smooth = 0;
                velocity = 0; 
            }
        }
    }
       
    void Start() {
        targets = new SmoothObject[transforms.Length];

        for (int i = 0; i < transforms.Length; i++) {
            targets[i] = new SmoothObject(transforms[i], this);
        }
    }

    void LateUpdate() {
        if ( Input.touchCount > 0 ) {
            // Resetting at touch start keeps the jump from the previous touch point out of the
            // first delta.
            if (Input.GetTouch( 0 ).phase == TouchPhase.Began) {
                lastMousePos = Input.mousePosition;
            }
        }

        // With two or more touches nothing rotates, and the last position is left unchanged.
        if (Input.touchCount > 1) return;

        var val = Input.mousePosition.x - lastMousePos.x;

        foreach (var t in targets) {
            t.ProcessRotation(val);
        }

        lastMousePos = Input.mousePosition;
    }

    void OnDisable() {
        foreach (SmoothObject t in targets) {
            t.ResetRotation();
        }
    }
}
