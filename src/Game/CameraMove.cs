/*
 * Keeps the camera centred on the followed plane's x and y while keeping its own z, and moves the
 * direction indicator onto the plane.
 */
using UnityEngine;

/// <summary>
/// 镜头跟随玩家飞机
/// </summary>
public class CameraMove : MonoBehaviour
{
    public GameObject obj;
    public Transform parentRocker;

    /// <summary>
    /// LateUpdate runs after the planes move in Update, so it uses this frame's position.
    /// </summary>
    void LateUpdate()
    {
        if (obj == null)
        {
            return;
        }
        Vector3 pos = obj.transform.position;
        transform.position = new Vector3(pos.x, pos.y, transform.position.z);
        // 方向指示跟随飞机
        if (parentRocker != null)
        {
            parentRocker.position = pos;
        }
    }
}
