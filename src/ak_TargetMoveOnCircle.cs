using UnityEngine;


public class ak_TargetMoveOnCircle : ak_TargetMovement
{
    /// <summary>
    /// Circles the start position in the local XZ plane at radius amplitude. One lap takes
    /// 2π·timePeriod seconds, because both sin and cos take time/timePeriod.
    /// </summary>
    protected override void movement()
    {
        float factor = Mathf.Sin(Time.timeSinceLevelLoad / this.timePeriod);
        float cosFactor = Mathf.Cos(Time.timeSinceLevelLoad / this.timePeriod);
        Vector3 localMove = new Vector3(factor, 0, cosFactor) * this.amplitude;
        transform.localPosition = startPosition + localMove;
    }
}
