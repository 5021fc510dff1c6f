using UnityEngine;

public class BattleBeastScaler
{
    /// <summary>
    /// Reference scale: FindBeastGaugeScale divides it by a creature's scale, so changing it
    /// rescales every gauge.
    /// </summary>
    private const float BEAST_DEFAULT_SCALE = 10f;  //해당 스케일로 통일 시킨 후 개별적인 작업을 진행함.

    /// <summary>
    /// 설정한 스케일로 통일 시킨 후 개별적인 작업을 진행함.
    /// </summary>
	public readonly float GAUGE_DEFAULT_SCALE = 0.15f;

    /// <summary>
    /// 비스트의 스케일 값을 찾는 작업
    /// </summary>
	public Vector3 FindBeastScale(int beastID, eBeastRole role)
    {
        var scale = Vector3.one;
        // Each pair of IDs shares one base scale; any ID not listed gets BEAST_DEFAULT_SCALE. The
        // role argument is never read.
        if (beastID == 1000010 || beastID == 1000011)
            scale = Vector3.one * 11.5f;
        else if (beastID == 1000030 || beastID == 1000031)
            scale = Vector3.one * 5.2f;
        else if (beastID == 1000040 || beastID == 1000041)
            scale = Vector3.one * 8f;
        else if (beastID == 1000060 || beastID == 1000061)
            scale = Vector3.one * 9f;
        else if (beastID == 1000080 || beastID == 1000081)
            scale = Vector3.one * 9.5f;
        else if (beastID == 1000110 || beastID == 1000111)
            scale = Vector3.one * 12.5f;
        else if (beastID == 1000120 || beastID == 1000121)
            scale = Vector3.one * 9f;
        else if (beastID == 1000150 || beastID == 1000151)
            scale = Vector3.one * 7f;
        else if (beastID == 1000180 || beastID == 1000181)
            scale = Vector3.one * 11f;
        else if (beastID == 1000190 || beastID == 1000191)
            scale = Vector3.one * 11.5f;
        else if (beastID == 1000200 || beastID == 1000201)
            scale = Vector3.one * 8.5f;
        else
            scale = Vector3.one * BEAST_DEFAULT_SCALE;  // 위 아이디에 해당하지 않는 데이터에 대해서는 디폴트 값을 찾는다.

        // Applied on top of the base, so 1000121 ends at 9 × 1.1 = 9.9 and 1000151 at 7 × 1.2 =
        // 8.4.
        switch (beastID)
        {
            case 1000121:
                scale *= 1.1f;
                break;
            case 1000151:
                scale *= 1.2f;
                break;
        }


        return scale;
    }

    /// <summary>
    /// 머리의 스태미나 게이지의 스케일 값을 찾는다.
    /// </summary>
	public Vector3 FindBeastGaugeScale(int beastID, eBeastRole role)
    {
        var beastScale = this.FindBeastScale(beastID, role);
        // Inverse ratio so gauges look the same size on screen: scale 5.2 gives 10 / 5.2 ≈ 1.92
        // and a gauge of 0.15 × 1.92 ≈ 0.29; scale 10 keeps 0.15.
        var sizeOffset = BEAST_DEFAULT_SCALE / beastScale.x;
        var gaugeScale = GAUGE_DEFAULT_SCALE * sizeOffset;

        return Vector3.one * gaugeScale;
    }
}
