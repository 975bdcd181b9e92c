/*
 * Parameterless exception type that adds nothing to Exception.
 */
using System;
using UnityEngine;

public class MaxLimitReachedException : Exception
{
   public MaxLimitReachedException() { }
}
