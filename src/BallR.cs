/*
 * Moves its object along an ellipse in local space each frame. SetBallParameters changes the
 * half-width, half-height and angular speed at runtime, and the change applies from the next
 * Update.
 */
using UnityEngine;

public class BallR : MonoBehaviour
{
    public float speedBall = 5f;
    public float width = 200.0f;
    public float height = 200.0f;

    private float counter;

    public void SetBallParameters(float width,float height,float speed)
    {
        this.width = width;
        this.height = height;
        speedBall = speed;
    }
    
    private void Update()
    {
        // counter is an angle in radians, so with speedBall 5 one lap takes about 1.26 seconds.
        counter += Time.deltaTime * speedBall;

        var x = Mathf.Cos(counter) * width;
        var y = Mathf.Sin(counter) * height;
        var z = 0.0f;
        //Sets our position for us!
        transform.localPosition = new Vector3(x, y, z);
        
    }
}
