/*
 * Draws renderTarget stretched over the whole screen on every pass of Unity's immediate-mode GUI.
 */
using UnityEngine;

public class CameraBlit : MonoBehaviour
{
    public RenderTexture renderTarget;

    void OnGUI()
    {
        GUI.BeginGroup(new Rect(0, 0, Screen.width, Screen.height));
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), renderTarget);
        GUI.EndGroup();
    }
}
