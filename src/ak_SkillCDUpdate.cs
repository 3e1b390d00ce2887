/*
 * Event carrying an arrow type and a cooldown percent for its skill.
 */
using UnityEngine;

public class ak_SkillCDUpdate : ak_Event
{
    public ArrowType arrowType;
    public float percent;

    public ak_SkillCDUpdate(ArrowType type, float percent)
    {
        arrowType = type;
        this.percent = percent;
    }
}
