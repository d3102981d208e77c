/*
 * Tracks a heat amount between 0 and maxValue: Heat raises it, Cool lowers it, and reaching 0 can
 * invoke onCoolCB.
 */
using UnityEngine;


public class CoolDown
{
    float accum;
    float maxValue;
    public bool IsTriggerOnCool = false;
    public System.Action onCoolCB;

    public CoolDown(float maxValue)
    {
        this.maxValue = maxValue;
    }

    public float GetMaxValue()
    {
        return maxValue;
    }

	public float GetValue() 
	{
		if (accum > maxValue) 
		{
			return maxValue;
		}
		return accum;
	}

    public float GetRatio() 
    {
        return accum / maxValue;
    }

    public bool IsCool()
    {
        return accum == 0;
    }

    public void Cool(float value)
    {
        // Returning at 0 makes the callback fire only on the transition to 0, not on every later
        // Cool.
        if (accum == 0)
            return;

        accum -= value;

        if (accum <= 0)
        {
            accum = 0;
            if (onCoolCB != null)
                if(IsTriggerOnCool)
                    onCoolCB.Invoke();
        }
    }

    /// <summary>
    /// With maxValue 10 and 8 stored, Heat(5) clamps to 10, while Heat(5, true) stores 13; from
    /// then on Heat does nothing and GetValue reports 10 until Cool lowers it.
    /// </summary>
    public void Heat(float value, bool overHeat = false)
    {
        if (accum > maxValue)
            return;

        accum += value;
        if (!overHeat && accum >= maxValue)
        {
            accum = maxValue;
            return;
        }
    }

    public void Reset()
    {
        accum = 0;
    }
}
