/*
 * Holds one KillData per plane oid for the current match, created by AddDicKill and removed all at
 * once by ClerData.
 */
using System.Collections.Generic;

/// <summary>
/// 本局所有飞机的击杀数据，按 oid 存放
/// </summary>
public class KillManage
{
    public static readonly KillManage Instance = new KillManage();
    Dictionary<int, KillData> m_dicKill = new Dictionary<int, KillData>();

    KillManage() { }

    public void AddDicKill(int oid)
    {
        KillData data = new KillData();
        data.oid = oid;
        // Registering an existing oid replaces its data with a fresh record.
        m_dicKill[oid] = data;
    }

    /// <summary>
    /// Returns null for an unregistered oid, so each plane must be added before its kills or deaths
    /// are recorded.
    /// </summary>
    public KillData GetKillData(int oid)
    {
        KillData data;
        m_dicKill.TryGetValue(oid, out data);
        return data;
    }

    public void ClerData()
    {
        m_dicKill.Clear();
    }
}
