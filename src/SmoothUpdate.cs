using UnityEngine;

/// <summary>
/// Moves its transform to target values that physics steps set, over one physics step's time, so
/// frames shorter than the step move part of the way. Targets start at the transform's values.
/// </summary>
public class SmoothUpdate : MonoBehaviour {
    public Vector3 targetLocalPosition { get; set; }
    public Quaternion targetLocalRotation { get; set; }
    public Vector3 targetLocalScale { get; set; }

    public Vector3 currentLocalScale {
        get { return transform.localScale; }
    }

    /// <summary>targetLocalPosition in world space.</summary>
    public Vector3 targetPosition {
        get { return transform.parent == null ? targetLocalPosition : transform.parent.TransformPoint(targetLocalPosition); }
        set { targetLocalPosition = transform.parent == null ? value : transform.parent.InverseTransformPoint(value); }
    }

    public Vector3 targetLocalEulerAngles {
        get { return targetLocalRotation.eulerAngles; }
        set { targetLocalRotation = Quaternion.Euler(value); }
    }

    void Awake() {
        targetLocalPosition = transform.localPosition;
        targetLocalRotation = transform.localRotation;
        targetLocalScale = transform.localScale;
    }

    void Update() {
        float t = Mathf.Clamp01(Time.deltaTime / Time.fixedDeltaTime);
        transform.localPosition = Vector3.Lerp(transform.localPosition, targetLocalPosition, t);
        transform.localRotation = Quaternion.Slerp(transform.localRotation, targetLocalRotation, t);
        transform.localScale = Vector3.Lerp(transform.localScale, targetLocalScale, t);
    }

    /// <summary>Puts the transform at the targets at once.</summary>
    public void ApplyNow() {
        transform.localPosition = targetLocalPosition;
        transform.localRotation = targetLocalRotation;
        transform.localScale = targetLocalScale;
    }
}
