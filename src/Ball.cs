/*
 * Moves its object in two ways. MoveBall steps it toward the Transforms in movePath in order, at
 * speed units per second, and advances currentNodeID each time it comes within reachDis. Update
 * places it every frame on an ellipse of half-width width and half-height height in local space.
 * Both use the same speed field.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    public Transform target;

    public bool moveBall;

    public Transform[] movePath;

    public float reachDis = 0.1f;
    public float speed = 1.0f;

    public float alternateSpeed = 2.0f;
    public float rotSpeed = 10.0f;
    public float speedBall = 5f;

    public int currentNodeID;

    public bool longPath;

    public bool startPosFix;
    private float counter;

    public float width = 10.0f;
    public float height = 10.0f;

    public bool fixPos;

    public void MoveBall()
    {
        if (startPosFix)
        {
            transform.localPosition = movePath[0].localPosition;
            startPosFix = false;
        }
        var dest = movePath[currentNodeID].position;
        var dir = dest - transform.position;
        if (currentNodeID <= 24)
        {
            longPath = false;
        }

        // Comparing squared lengths avoids a square root. With reachDis 0.1 the node counts as
        // reached once the squared distance is 0.01 or less.
        if (dir.sqrMagnitude > reachDis * reachDis)
        {
            dir = dir.normalized;
            transform.Translate(dir * speed * Time.deltaTime, Space.World);
        }
        else
        {
            Debug.Log(currentNodeID + " offset max" + dir.sqrMagnitude);
            ChangeDestNode();
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, reachDis);
    }

    private void ChangeDestNode()
    {
        currentNodeID++;
        Debug.Log(currentNodeID + " nodesC");
        // After the last node, at index Length - 1, is reached, the ID equals Length. moveBall is
        // then cleared and fixPos is set.
        if (currentNodeID == movePath.Length)
        {
            moveBall = false;
            fixPos = true;
        }
    }

    private void Update()
    {
        // counter is an angle in radians. With speed 1 a full lap of the ellipse takes 2π, about
        // 6.28 seconds.
        counter += Time.deltaTime * speed;

        var x = Mathf.Cos(counter)* width;
        var y = Mathf.Sin(counter) * height;
        var z = 0.0f;
        //Sets our position for us!
        transform.localPosition = new Vector3(x, y, z);
    }
}
