/*
 * Spins in place and, each unpaused game frame, drags every living plane within its radius toward
 * its centre while rotating it, which turns the plane's heading because planes read their
 * direction from their transform. Init places it at once and then moves it every 20 s.
 */
using UnityEngine;

/// <summary>
/// 漩涡：把半径内活着的飞机拉向中心并旋转，每隔一段时间换位置
/// </summary>
public class CWhirlpool : MonoBehaviour
{
    public float radius = 40;
    public float pull = 25;     //每秒拉近距离
    public float spin = 90;     //每秒旋转角度

    public void Init()
    {
        Move();
        // InvokeRepeating uses the method name, so renaming Move stops the relocations.
        InvokeRepeating("Move", 20, 20);
    }

    void Move()
    {
        transform.position = Main.scenarioManage.GetRandomPos();
    }

    void Update()
    {
        if (Main.isSuspended || !Main.isGame)
        {
            return;
        }
        float dt = Time.deltaTime;
        transform.Rotate(0, 0, spin * dt);
        foreach (var i in Main.scenarioManage.mapPlayer)
        {
            CPlayer p = i.Value;
            if (p == null || p.IsDeath() || Vector3.Distance(p.transform.position, transform.position) > radius)
            {
                continue;
            }
            p.transform.position = Vector3.MoveTowards(p.transform.position, transform.position, pull * dt);
            p.transform.Rotate(0, 0, spin * dt);
        }
    }
}
