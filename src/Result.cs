/*
 * Changes its object's scale with Vector3.Lerp. While startScale is set, Update moves the scale
 * each frame by the fraction scaleStep toward 10 on every axis, and AlterPlayerScale makes one
 * such step toward a uniform target.
 */
using UnityEngine;

public class Result : MonoBehaviour
{
    private float scaleStep;

    private bool startScale;

    public void ApplyScale()
    {
    }

    private void Update()
    {
        if (startScale)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(10, 10, 10), scaleStep);
        }
    }

    public void AlterPlayerScale(float scaleValue, float initMagnitude, float scalingDuration)
    {
        // For example, initMagnitude 1 and scaleValue 0.5 aim at (1.5, 1.5, 1.5).
        var scalingVal = new Vector3(initMagnitude + scaleValue,
            initMagnitude + scaleValue, initMagnitude + scaleValue);
        transform.localScale = Vector3.Lerp(transform.localScale, scalingVal, scaleStep);
    }
}
