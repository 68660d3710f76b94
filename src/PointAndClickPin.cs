/*
 * Raises its own EventClicked when a left press lands inside PinTexture. Without subscribers, the
 * null check skips the call.
 */
using System;
using UnityEngine;

public class PointAndClickPin : MonoBehaviour
{
    public GUITexture PinTexture;

    public event Action EventClicked;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && PinTexture.HitTest(Input.mousePosition) && null != EventClicked)
        {
            EventClicked();
        }
    }
}
