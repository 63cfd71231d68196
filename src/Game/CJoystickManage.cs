/*
 * Turns pointer drags on a UI area into a steering direction for the main player: a press records
 * the start point, a drag stores the normalised offset from it, and Update forwards that direction
 * every frame while pressed and unpaused.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 摇杆颜色
/// </summary>
public class JoystickData
{
    public Color areaColor = Color.white;
    public Color touchColor = Color.white;
}

/// <summary>
/// 摇杆：按下点到拖动点的方向传给主玩家
/// </summary>
public class CJoystickManage : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public JoystickData data = new JoystickData();
    Vector2 m_pressPos;
    Vector2 m_dir;
    bool m_isPress;

    public void OnPointerDown(PointerEventData eventData)
    {
        m_isPress = true;
        m_pressPos = eventData.position;
        // Cleared so a fresh press sends nothing until the pointer moves.
        m_dir = Vector2.zero;
    }

    public void OnDrag(PointerEventData eventData)
    {
        m_dir = (eventData.position - m_pressPos).normalized;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // After release the plane keeps turning toward the last direction sent, since nothing here
        // clears CPlayer's target angle.
        m_isPress = false;
    }

    void Update()
    {
        if (!m_isPress || m_dir == Vector2.zero || Main.isSuspended || Main.mainPlayer == null)
        {
            return;
        }
        Main.mainPlayer.RockerDirection(m_dir);
    }
}
