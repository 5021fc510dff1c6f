using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 보스 몬스터가 발사하는 데 이용할 파이어 스폰이다.<br/>
/// 보스(Boss) 스크립트에 BossFireSpawn 스크립트를 AddComponent 해줘야 한다.
/// </summary>
public class BossFireSpawn : MonoBehaviour
{
    /// <summary>
    /// 스테이지보스 몬스터가 탄환을 발사할 파이어 스폰들이다.<br/>
    /// 배경(몬스터)에 파이어 스폰 오브젝트(Empty Object)를 넣어서 사용한다.<br/>
    /// 계속 Transform을 호출하는 것보다 한번만 캐싱해두는게 낫다고 판단했다.
    /// </summary>
    public List<Transform> BindFireSpawns;

    /// <summary>
    /// 몇번째 파이어 스폰인가?
    /// </summary>
    public Vector3 this[int index] { get { Vector3 fireSpawnPos = BindFireSpawns[index].position; return fireSpawnPos; } }
}
