/*
 * Delegate that returns a UITexture for a given IconToLoad request.
 */
using UnityEngine;

public delegate UITexture IconHandler(IconToLoad icon);
