/*
 * Drives the in-game HUD as a scene singleton. Awake binds the Player-tagged object's health to
 * the player bar, hides the damage overlay and tips, and subscribes to boss-hurt events until
 * OnDestroy. Enemy and progress bars are created under HpBarPanel and handed to their owners.
 * loadVideoAd keeps a daily request count in PlayerPrefs, remembers the shop type and asks the
 * Android side for a rewarded video. watchVideoCallBack then grants currency by that type and
 * shows an Android toast.
 */
using UnityEngine;
using System.Collections;
using yX;
using jalriNor.Unity;
using System.Collections.Generic;

public class ak_PlayingUIManager : SingletonScript<ak_PlayingUIManager>
{
	/// <summary>
	/// Set by the last loadVideoAd call and read back in watchVideoCallBack to pick the reward.
	/// </summary>
	ShopType  shopType = ShopType.Buck;
    public GameObject TurnButton;
    public ak_UIHpBar PlayerHpBar;
    public GameObject HpBarPanel;
    public GameObject EliteEnemyHpBar;
    public GameObject DamageEffect;
    public GameObject ItemIcon;
    public GameObject CountDownProgressBarObj;
    public ak_UIReticle Reticle;
    public GameObject GamingTips;
    [HideInInspector]
    public UILabel LeftTimeLabel;
    [HideInInspector]
    public UILabel WaveDescLabel;
    [HideInInspector]
    public ak_PlayerHealth PlayerHealth;
    List<GameObject> EnemyHpBarList;
    Transform player;
    bool isPaused;
    /// <summary>
    /// True while the damage overlay fades; it blocks a second ShowHurtEffect until hurtEffectC
    /// clears it.
    /// </summary>
    bool hurtEffecting;
	/// <summary>
	/// Set in Awake so getInstance can return it without going through Instance.
	/// </summary>
	static ak_PlayingUIManager instance;
    
    public override void Awake() {
        base.Awake();
		instance = this;
        EnemyHpBarList = new List<GameObject>();
        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            player = GameObject.FindGameObjectWithTag("Player").transform;
            PlayerHealth = player.GetComponent<ak_Player>().playerHealth;
            PlayerHealth.SetHpBar(PlayerHpBar);
            PlayerHealth.InitHp();
        }
        DamageEffect.active = false;
        DamageEffect.GetComponent<UISprite>().enabled = false;
        ShowGamingTips(false,string.Empty);
        ak_EventManager.Instance.Register<ak_BossHurt>(onBossHurt);
    }

    void Start() {
    }

    void OnDestroy() {
        ak_EventManager.Instance.Unregister<ak_BossHurt>(onBossHurt);
    }
    

    /// <summary>
    /// Vehicles get no small bar. Otherwise the config's entity_type picks the friend or enemy
    /// prefab, and an empty or null type counts as Unkown and gets the enemy bar.
    /// </summary>
    public void AddHealthBarTo(ak_Enemy enemy) {
        if(enemy is ak_Vehicle) {
            return;
        }
		
		EntityType et = EntityType.Unkown;
		
		if (!string.IsNullOrEmpty(enemy.SpawnItemConfig.entity_type)) {
			// Enum.Parse throws if the text names no EntityType member.
			et = (EntityType)System.Enum.Parse(typeof(EntityType), enemy.SpawnItemConfig.entity_type);
		}
		
		GameObject go;
		
		if (et == EntityType.Friend) {
			go = Resources.Load("Prefabs/UI/friendHpBar_small") as GameObject;
		}
		else 
		{
			go = Resources.Load("Prefabs/UI/enemyHpBar_small") as GameObject;
		}
        
		GameObject hpBar = Instantiate(go) as GameObject;
        hpBar.transform.parent = HpBarPanel.transform;
        // The bar starts hidden, follows the enemy's HUDAnchor and is also kept in EnemyHpBarList.
        hpBar.GetComponent<ak_UIHpBar>().SetActive(false);
        hpBar.GetComponent<UIFollowTarget>().target = enemy.HUDAnchor;
        EnemyHpBarList.Add(hpBar);
        enemy.SetHealthBar(hpBar);

    }

    /// <summary>
    /// Turns the whole panel on, then turns each follow bar whose target object is inactive back
    /// off, so bars of inactive targets stay hidden.
    /// </summary>
    public void ActiveHpBars() {
        HpBarPanel.SetActiveRecursively(true);
        foreach (UIFollowTarget ft in GetComponentsInChildren<UIFollowTarget>())
        {
			if(!ft.target.gameObject.active){
				if(ft.gameObject.active){
					ft.gameObject.SetActiveRecursively(false);
				}
			}
        }
    }
    
    private void onBossHurt(ak_BossHurt hurt) {
        if (hurt.enemy != null && EliteEnemyHpBar != null) {
            // Boss damage only updates the fill; it does not show the bar, which ShowEliteEnemyHp
            // does.
            EliteEnemyHpBar.GetComponent<ak_UIHpBar>().percent = hurt.enemy.health.GetComponent<ak_EnemyHealth>().GetHpPercentage();
        }
        
    }

    /// <summary>
    /// A null elite hides the bar; otherwise the bar is shown and filled with the elite's current
    /// health percentage.
    /// </summary>
    public void ShowEliteEnemyHp(ak_Enemy elite) {
        if(EliteEnemyHpBar == null) {
            return;
        }
        if(elite == null) {
            EliteEnemyHpBar.SetActiveRecursively(false);
            return;
        }
        EliteEnemyHpBar.SetActiveRecursively(true);
        EliteEnemyHpBar.GetComponent<ak_UIHpBar>().percent = elite.health.GetHpPercentage();
    }
    
    public void UpdateEliteEnemyHp(ak_Enemy elite) {
        if(EliteEnemyHpBar == null) {
            return;
        }
        if(elite == null) {
            EliteEnemyHpBar.SetActiveRecursively(false);
            return;
        }
        EliteEnemyHpBar.GetComponent<ak_UIHpBar>().percent = elite.health.GetHpPercentage();
    }
    
    /// <summary>
    /// Returns a hidden copy of prefab parented under HpBarPanel; the caller shows and keeps it.
    /// </summary>
    public GameObject NewProgressBar(GameObject prefab) {
        GameObject progressBar = Instantiate(prefab) as GameObject;
        progressBar.transform.parent = HpBarPanel.transform;
        progressBar.GetComponent<ak_UIProgressBar>().SetActive(false);
        
        return progressBar;
    }

    /// <summary>
    /// A missing label is ignored; an inactive one is switched on before the text is set.
    /// </summary>
    public void ShowGameLeftTime(string text)
    {
        if (LeftTimeLabel == null)
        {
            return;
        }
        if (!LeftTimeLabel.gameObject.active)
        {
            LeftTimeLabel.gameObject.SetActiveRecursively(true);
        }
        LeftTimeLabel.text = text;
    }

    public void SetWaveDescText(string text)
    {
        if (WaveDescLabel == null)
        {
            return;
        }
        if (!WaveDescLabel.gameObject.active)
        {
            WaveDescLabel.gameObject.SetActiveRecursively(true);
        }
        WaveDescLabel.text = text;
    }
        
    /// <summary>
    /// Toggles and logs the pause flag, but leaves for the Main scene through the loading state
    /// either way.
    /// </summary>
    void OnPause(GameObject sender, object obj) {
        isPaused = !isPaused;
        if(isPaused) {
            Debug.Log("广告  游戏Paused");
        } else {
            Debug.Log("Playing");
        }
        
        jalriNor.Cs.Singleton<DoodleLegion>.Instance.UINext<ak_LoadingState>();
        jalriNor.Cs.Singleton<DoodleLegion>.Instance.SceneLoadAsync("Main", "LoadingScene");
    }
    
    void OnSetting(GameObject sender, object obj){
        Debug.Log("setting");
    }

    public void ShowTurnButton(bool isShow) {
        if (TurnButton == null)
        {
            return;
        }
        TurnButton.SetActiveRecursively(isShow);
    }

    public void UpdateTurnButton(bool lighten) {
        if (TurnButton == null)
        {
            return;
        }
        TurnButton.GetComponent<UISprite>().color = lighten? Color.red: Color.white;
    }

    
    /// <summary>
    /// Stopping by name first restarts the animation if a previous one is still waiting.
    /// </summary>
    public void KillEffect(UISprite skull) {
        StopCoroutine("killEffectC");
        StartCoroutine("killEffectC", skull);
    }
    
    
    IEnumerator killEffectC (UISprite skull)
    {
        // After a 0.15 second delay the skull is shown and its scale, alpha and position tweens
        // are rewound and played together.
        yield return new WaitForSeconds(0.15f);
        skull.gameObject.SetActiveRecursively(true);
        TweenScale scale = skull.GetComponent<TweenScale>();
        scale.enabled = true;
        scale.ResetToBeginning();
        scale.PlayForward();
        
        TweenAlpha alpha = skull.GetComponent<TweenAlpha>();
        alpha.enabled = true;
        alpha.ResetToBeginning();
        alpha.PlayForward();
        
        TweenPosition position = skull.GetComponent<TweenPosition>();
        position.enabled = true;
        position.ResetToBeginning();
        position.PlayForward();
    }

    public void ShowHurtEffect() {
        if (!SysInfoManager.IsSysLevelHighOrMid) {
            return;
        }

        if(hurtEffecting) {
            return;
        }
        
        hurtEffecting = true;
        DamageEffect.active = true;
        DamageEffect.GetComponent<UISprite>().enabled = true;
        TweenAlpha alpha = DamageEffect.GetComponent<TweenAlpha>();
        alpha.ResetToBeginning();
        alpha.enabled = true;
        
        StopCoroutine("hurtEffectC");
        StartCoroutine("hurtEffectC");
    }

    IEnumerator hurtEffectC() {
        // Waits the fade's duration multiplied by timeScale, in scaled time; a duration of 0.5 at
        // timeScale 0.5 gives a 0.25 second wait.
        yield return new WaitForSeconds(this.DamageEffect.GetComponent<TweenAlpha>().duration * Time.timeScale);
        hurtEffecting = false;
        DamageEffect.active = false;
        DamageEffect.GetComponent<UISprite>().enabled = false;
    }
    
    /// <summary>
    /// Shows or hides the tips object; the text goes to its first child UILabel only when showing.
    /// </summary>
    public void ShowGamingTips(bool active,string text)
    {
        if (GamingTips == null)
        {
            return;
        }
        GamingTips.SetActiveRecursively(active);
        if (active)
        {
            GamingTips.GetComponentInChildren<UILabel>().text = text;
        }
    }

		/// <summary>
		/// Builds an Android short toast from str's text and shows it on the activity's UI thread.
		/// </summary>
		private void toastText(object str){
		AndroidJavaClass UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
		AndroidJavaClass Toast = new AndroidJavaClass ("android.widget.Toast");
		AndroidJavaObject context = currentActivity.Call<AndroidJavaObject> ("getApplicationContext");
		//Call the makeText function with the appropriate params.
		
		currentActivity.Call ("runOnUiThread", new AndroidJavaRunnable (() => {
			
			AndroidJavaObject javaString = new AndroidJavaObject ("java.lang.String", str.ToString ());
			AndroidJavaObject toast = Toast.CallStatic <AndroidJavaObject>("makeText", context, javaString, Toast.GetStatic<int>("LENGTH_SHORT"));
			toast.Call ("show");
			
		}));
	}

	
	public static ak_PlayingUIManager getInstance(){
		if(instance==null) {
			instance = Instance;
		}
		return instance;
	}
	
	public void loadVideoAd(ShopType shopT) {
		shopType = shopT;
		
		// Missing keys read as -1, which never equals a day of the month, so the first call ever
		// takes the reset branch.
		int savedDay =  PlayerPrefs.GetInt ("freeSavedDay",-1);
		int savedCount = PlayerPrefs.GetInt ("freeSavedCount",-1);
		// Only the day of the month in UTC is stored and compared.
		int currentDay = System.DateTime.UtcNow.Day;
		
		Debug.Log ("广告  oms  视频广告  currentDay = " + currentDay);
		// The first call of a new day resets the count to 1, then requests a video as a later call does.
		if (savedDay!=currentDay) {
			PlayerPrefs.SetInt("freeSavedDay",currentDay);
			PlayerPrefs.SetInt("freeSavedCount", 1);
			loadVideoAd(shopT);
		} else {
			// Refuses with a toast once the stored count passes 10, so a day allows ten requests:
			// the first reads 1 and stores 2, the tenth reads 10 and stores 11, and the eleventh
			// is refused.
			if(savedCount>10){
				toastText("今日领取次数已到达上线");
				return;
			}
			PlayerPrefs.SetInt("freeSavedCount",savedCount+1);
			
			AndroidJavaClass mediaHelper = new AndroidJavaClass ("org.roid.oms.media.VideoLoader");
			// The Java side receives this GameObject's name, the callback method name and a reward
			// id before the confirm call.
			mediaHelper.SetStatic<string> ("rewardObject",name);
			mediaHelper.SetStatic<string> ("rewardFunction","watchVideoCallBack");
			mediaHelper.SetStatic<string> ("rewardId","product_id");
			AndroidJavaClass bridge = new AndroidJavaClass ("org.roid.sharp.ILBridge");
			bridge.CallStatic("mediaLoadConfirmVideo");
		}
	}
	
	
	/// <summary>
	/// Buck grants 5000 of item01 and Gold grants 50 of item02, each with a sound and a toast;
	/// other shop types grant nothing.
	/// </summary>
	private void watchVideoCallBack(string id) {
		Debug.Log ("oms   "+shopType);
		if (shopType == ShopType.Buck) {
			ak_GameData.Instance.UpdateItemConfig ("item01", 5000, true);
			SingletonScript<SoundManager>.Instance.PlayEffect ("system_buyMoney", true);
			toastText("恭喜获得5000银币");
		} else if (shopType == ShopType.Gold) {
			ak_GameData.Instance.UpdateItemConfig ("item02", 50, true);
			SingletonScript<SoundManager>.Instance.PlayEffect ("system_butCrystal", true);
			toastText("恭喜获得50金币");
		}
	}

}
