/*
 * Turns each analytics event into a single log line. Every public method passes its event name and
 * value to Log, which writes a fixed prefix, the name and the value.
 */
using UnityEngine;
using jalriNor.Cs;

/// <summary>
/// The game's analytics events; the analytics service is not part of this build, so they go to the log.
/// </summary>
public class FlurryLogger : Singleton<FlurryLogger>
{
    public void Money_Get(int amount) { Log("Money_Get", amount); }
    public void Money_Cost(int amount) { Log("Money_Cost", amount); }
    public void Crystal_Get(int amount) { Log("Crystal_Get", amount); }
    public void Crystal_Cost(int amount) { Log("Crystal_Cost", amount); }
    public void Achievement_Fin(string id) { Log("Achievement_Fin", id); }
    public void DailyBonus_Open() { Log("DailyBonus_Open", null); }
    public void Arrow_Upgrade(string id) { Log("Arrow_Upgrade", id); }
    public void Bow_Upgrade(string id) { Log("Bow_Upgrade", id); }
    public void Upgrade_Open() { Log("Upgrade_Open", null); }
    public void Tutorial_Start() { Log("Tutorial_Start", null); }
    public void Tutorial_End() { Log("Tutorial_End", null); }
    public void Level_Begin(string id) { Log("Level_Begin", id); }
    public void Level_Pass(string id) { Log("Level_Pass", id); }
    public void Level_Failed(string id) { Log("Level_Failed", id); }
    public void Level_Restart(string id) { Log("Level_Restart", id); }

    private void Log(string name, object value)
    {
        // Events without a value pass null, which string concatenation turns into empty text. The
        // line then ends with the name and a trailing space.
        Debug.Log("Flurry " + name + " " + value);
    }
}
