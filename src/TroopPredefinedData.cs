using System.Collections.Generic;
using UnityEngine;

// 병종 정보로하고싶었으나 프리팹에 할당해두는게 제작자로써 까먹을수가 있으니 이런방식으로 할당하는게 맞다고 판단
public class TroopPredefinedData : MonoBehaviour
{
    public List<eMapType> CoverageRegion;

    [Space(10f)]
    public eTroopSize Size;
    [Space(10f)]
    public eTroopRole Role;
    [Space(10f)]
    public eTroopFire FireType;
    [Space(10f)]
    public int OntTimeShootCount;
}
