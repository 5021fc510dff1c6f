/*
 * Keeps one encoded long per property code and treats their sum as a single balance. Reads add up
 * every slot, a write replaces the FREE_GAME slot, and TakeOut spends across slots in code order.
 * Each change is broadcast as a signed delta.
 */
using System;
using System.Collections.Generic;

public class PropertyIO
{
    Broadcaster<long>.MIC onChangeMIC = new Broadcaster<long>.MIC();
    public Dictionary<ePropertyCode, LongEnc> Property = new Dictionary<ePropertyCode, LongEnc>();
    private List<ePropertyCode> keyList = new List<ePropertyCode>();

    public PropertyIO()
    {
        foreach (var e in Enum.GetValues(typeof(ePropertyCode)))
        {
            Property.Add((ePropertyCode)e, new LongEnc());
            keyList.Add((ePropertyCode)e);
        }
        // Sorting by numeric code fixes the spend order in TakeOut, so lower codes are drained
        // first.
        keyList.Sort((ePropertyCode k1, ePropertyCode k2) =>
        {
            int i1 = (int)k1;
            int i2 = (int)k2;
            return i1.CompareTo(i2);
        });
    }

    public Broadcaster<long> OnChange { get { return onChangeMIC.Broadcaster; } }

    public long Value
    {
        get
        {

            long returnVal = 0;
            foreach (LongEnc e in Property.Values)
            {
                returnVal += e.Value;
            }
            return returnVal;
        }

        set
        {
            long DeltaValue = Value;

            // Only FREE_GAME is overwritten and the other slots keep their values: with 30 in
            // FREE_GAME and 70 elsewhere, setting 50 gives a total of 120 and broadcasts +20.
            Property[ePropertyCode.FREE_GAME].Value = value;

            // 계산된 값이 들어갈 것이므로, 델타값만 브로드케스팅 한다.
            onChangeMIC.Say(Value - DeltaValue);
        }
    }

    /// <summary>
    /// 리턴값: true --> 해당 소모에 성공. PropertyIO의 값이 감소했음.
    ///         false --> excepetion 따로 없다. Request가 실패한 것이므로, 그 어떤 property 값도 소모하지 않음.
    /// </summary>
    public bool TakeOut(long _value)
    {
        // A negative request spends nothing and returns false; a request of zero succeeds and
        // broadcasts 0.
        if (_value < 0)
            return false;

        if (Value >= _value)
        {
            long spent = _value;
            for (int i = 0; i < keyList.Count; i++)
            {
                ePropertyCode targetCode = keyList[i];

                if (Property[targetCode].Value == 0)
                    continue;

                // Example: slots holding 40 and 50, with 60 taken, leave the first slot empty and
                // 30 in the second.
                if (Property[targetCode].Value >= _value)
                {
                    Property[targetCode].Value -= _value;
                    _value = 0;
                }
                else
                {
                    long del = Property[targetCode].Value;
                    _value -= del;
                    Property[targetCode].Value = 0;
                }

                if (_value == 0)
                {
                    break;
                }
            }

            // Listeners get the change, as from the Value setter: a spend of 60 broadcasts -60.
            onChangeMIC.Say(-spent);
            return true;
        }

        return false;
    }

    public float GetRatio(float _value)
    {
        // The long total is divided as a float, so a zero divisor yields infinity or NaN rather
        // than an exception.
        return Convert.ToSingle(Value / _value); 
    }
}
