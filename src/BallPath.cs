/*
 * Holds an inspector-editable array of integer point indices and nothing else.
 */
using UnityEngine;

public class BallPath : MonoBehaviour
{
    public int[] availablePoints;
}
