/*
 * Learn-episode base that forwards the tutorial arrows, fake button and circle from Master as
 * properties. ArrowMove is exposed both as its ParticleSystem and as its transform.
 */
using UnityEngine;

public class UIScenarioLearn : UIScenario
{
    public Transform Arrow { get { return Master.Arrow; } }
    public Transform ArrowHold { get { return Master.ArrowHold; } }
    public Transform ArrowMoveT { get { return Master.ArrowMove.transform; } }
    public ParticleSystem ArrowMove { get { return Master.ArrowMove; } }

    public UnityEngine.UI.Button Faker { get { return Master.Faker; } }
    public RectTransform Circle { get { return Master.Circle; } }
    public UnityEngine.UI.Image CircleImg { get { return Master.CircleImg; } }

}
