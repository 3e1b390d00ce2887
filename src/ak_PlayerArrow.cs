using System.Linq;
using UnityEngine;
using jalriNor;
using jalriNor.Unity;
using jalriNor.Excel;

/// <summary>
/// Player arrow, the arrow that is flying from the player.
/// contain upgrade info, check player upgrade & calc damage
/// </summary>
public class ak_PlayerArrow : ak_Arrow {
    public bool isHeadshot;
    public bool criticalHit;
    
    public UpgradeConfig UpgradeInfo;
    
    /// <summary>
    /// Awake method.
    /// </summary>
    protected override void Awake()
    {
      base.Awake();
      
      // Arrow types without an upgrade entry keep their default damage.
      if (SingletonScript<ak_InGameManager>.Instance.ArrowUpgrades.TryGetValue(this.type, out this.UpgradeInfo))
      {
        this.damagePerHit = this.UpgradeInfo.arrow_atk;
      }
      
      UpgradeConfig bowUpgrade = SingletonScript<ak_InGameManager>.Instance.BowUpgrade; 
      if (bowUpgrade != null)
      {
        // The bow upgrade multiplies the damage, so it must come after the arrow attack is set.
        this.damagePerHit *= bowUpgrade.base_atk;
      }
      
      // Init runs last so it sees the final upgraded damage.
      this.Init();
    }
}
