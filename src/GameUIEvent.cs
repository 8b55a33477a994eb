/*
 * Declares a parameterless, void-returning delegate type for callbacks.
 */
using UnityEngine;

public delegate void Delegate();
