/*
 * Declares an empty behaviour and an empty serializable keyboard button class.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class IngameTutorial : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}

[Serializable()]
public class VisualKeyboardButton
{
}
