/*
 * Drives one clickable venue on the map. LoadVenueData, called right after the map manager
 * instantiates it, stores the data, builds per-venue player data keys, sets up the collider and
 * position, requests the sprite bundle, and spawns a label on the game canvas. The listeners added
 * in OnEnable then update the label animator when loading ends, a venue is purchased or boosted,
 * and spawn coins when earnings are shown. A click opens the venue frame unless a tutorial lock,
 * missing data or the current frame blocks it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using Lanretor.UI;
using Lanretor.AssetLoader;

[RequireComponent(typeof(SpriteRenderer))]
public class MapVenue : MonoBehaviour, IEventSystemHandler, IPointerClickHandler
{

	private SpriteRenderer spriter;

	public bool canPress = false;

	/// <summary>
	/// Set by tutorial ActivateInteractables events; while true, presses are ignored.
	/// </summary>
	public bool tutorialLock = false;

	public MapManager parentManager;

	public JellyBouncer bouncer;

	public int venueIndex;

	/// <summary>
	/// Built in LoadVenueData, e.g. VENUE2_ISSHOWN for venue value 2; the boost key below follows
	/// the same pattern with _BOOSTS_LEFT.
	/// </summary>
	private string venueShownKey;

	private string venueBoostKey;

	public ParticleSystem particleSystem;

	public ParticleSystem boostParticleSystem;

	public AudioClip didPressClip;

	public AudioClip didUnlockClip;

	public AudioSource audioSource;

	private MapVenueLabel label;

	private MapVenueData data;

	public GameObject mapVenuePrefab;

	void Awake() {
		spriter = this.GetComponent<SpriteRenderer>();
		bouncer = this.GetComponent<JellyBouncer>();
	}

	/// <summary>
	/// Bundle load callback: the bundle name is ignored, and the sprite is read by the asset name
	/// held in data.
	/// </summary>
	void DidLoadSprite(string bundleName) {
		if (spriter != null) {
			spriter.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(data.spriteDetail.assetName, typeof(Sprite));
		}
	}

	/// <summary>
	/// Venue 0 always passes; any other venue needs 30 or more days played at the venue before it,
	/// e.g. index 3 reads VENUE2_DAYS.
	/// </summary>
	bool HasEnoughDays(int index) {

		if (index-1 >= 0) {
			int daysPlayed = PlayerData.Instance.LevelForKey("VENUE" + (index-1) + "_DAYS");
			return daysPlayed >= 30;
		}
		return true;
		
	}

	/// <summary>
	/// Reapplies the label state from saved data once loading ends, then marks the venue as shown
	/// the first time it has enough days.
	/// </summary>
	void DidFinishLoading(LoadingFinishEnd end) {
			
		int isShown = PlayerData.Instance.LevelForKey(venueShownKey);
		bool enoughDays = HasEnoughDays(data.venueValue);
		
		label.gameObject.SetActive(true);
		label.GetComponent<Animator>().SetBool("ShowName", true);
		
		// A venue counts as unlocked when VENUES_UNLOCKED exceeds its value: with 2, venues 0 and
		// 1 pass and venue 2 does not.
		if (PlayerData.Instance.LevelForKey("VENUES_UNLOCKED") > data.venueValue) {
			label.GetComponent<Animator>().SetBool("ShowProgress", true);
			if (PlayerData.Instance.LevelForKey(venueBoostKey) == 0) {
				label.GetComponent<Animator>().SetBool("ShowBoost", true);
			}
			else {
				label.GetComponent<Animator>().SetBool("ShowBoosted", true);
				label.GetComponent<Animator>().SetBool("ShowName", false);
			}
		}
		if (isShown == 0 && enoughDays) {
			PlayerData.Instance.SetKeyValue(venueShownKey, 1);
		}
	}

	void DidPurchaseEvent(VenuePurchaseEvent purchaseEvent) {
		// Only the venue whose value is VENUES_UNLOCKED minus one reacts, e.g. venue 2 once the
		// count reaches 3.
		if (PlayerData.Instance.LevelForKey("VENUES_UNLOCKED") == data.venueValue + 1) {
			label.GetComponent<Animator>().SetBool("ShowProgress", true);
			label.GetComponent<Animator>().SetBool("ShowBoost", true);
			label.GetComponent<Animator>().SetTrigger("Unlock");
		}
	}

	void DidBoostVenue(VenueBoostedEvent boostEvent) {
		if (PlayerData.Instance.LevelForKey(venueBoostKey) > 0) {
			label.GetComponent<Animator>().SetBool("ShowBoost", false);
			label.GetComponent<Animator>().SetBool("ShowName", false);
			label.GetComponent<Animator>().SetBool("ShowBoosted", true);
			
			label.SetBoostQuantity(PlayerData.Instance.LevelForKey(venueBoostKey));
		}
	}

	public void LockRemoved() {
		this.StartCoroutine(AnimateSepia());
		
	}

	/// <summary>
	/// Fades the material _Progress from 1 to 0 over about one second, then bounces, plays
	/// particles and the unlock sound as AnimateSparks does.
	/// </summary>
	IEnumerator AnimateSepia() {
		float progress = 1;	
		while (Mathf.Abs(progress) > 0.01f) {
			this.spriter.material.SetFloat("_Progress", progress);
			progress -= Time.deltaTime;
			progress = Mathf.Clamp(progress, 0, 1);
			yield return null;
		}
		this.spriter.material.SetFloat("_Progress", 0);
		bouncer.Bounce();
		particleSystem.Play();
		audioSource.Stop();
		audioSource.clip = didUnlockClip;
		AudioManager.PlaySFX(audioSource);
				
		yield break;
	}

	public void AnimateSparks() {
		bouncer.Bounce();
		particleSystem.Play();
		audioSource.Stop();
		audioSource.clip = didUnlockClip;
		AudioManager.PlaySFX(audioSource);
	}

	public void VenueBoosted() {
		boostParticleSystem.Play();
	}

	public void LoadVenueData(MapVenueData data, VenueData venueData) {
		// Assigned before the bundle request because DidLoadSprite reads data when the bundle
		// arrives.
		this.data = data;

		this.venueIndex = data.venueValue;

		this.venueShownKey = "VENUE" + data.venueValue + "_ISSHOWN";
		this.venueBoostKey = "VENUE" + data.venueValue + "_BOOSTS_LEFT";

		GenericButton button = this.GetComponent<GenericButton>();
		button.category = "MAP_VENUE_" + data.unlockKey;

		this.GetComponent<BoxCollider2D>().offset = data.colliderOffset;
		this.GetComponent<BoxCollider2D>().size = data.colliderSize;

		AssetLoader.Instance.LoadAssetBundle(data.spriteDetail.assetBundleName, DidLoadSprite);

		this.transform.localPosition = data.position;

		GameObject labelObject = GameObject.Instantiate(mapVenuePrefab);

		label = labelObject.GetComponent<MapVenueLabel>();
		label.mapVenue = this;

		// The goal progress saved at the last load and the newly computed value both go to the
		// label, and the new value is then saved so the next load starts from it.
		float currentGoalValue = PlayerData.Instance.FloatForKey("VENUE" + venueData.index + "_GOAL_PROGRESS");
		float newGoalValue = StatsTracker.GetVenueGoalsProgress(venueData.venueGoals);
		
		label.SetProgressValues(currentGoalValue, newGoalValue);
		PlayerData.Instance.SetFloatValue("VENUE" + venueData.index + "_GOAL_PROGRESS", newGoalValue);

		label.SetText(venueData.name);

		// The label lives on the game canvas rather than under the venue, so it is reparented and
		// rescaled before being placed at the world position labelPos.
		labelObject.transform.SetParent(GameObject.FindWithTag("GameCanvas").transform);
		labelObject.transform.localScale = Vector3.one;

		labelObject.transform.position = data.labelPos;

		label.SetBoostQuantity(PlayerData.Instance.LevelForKey(venueBoostKey));


		//hack to keep the locks hidden by default
		label.GetComponent<Animator>().enabled = false;
		label.SetLockImage(venueData.index < 4);
		label.GetComponent<Animator>().enabled = true;
		label.gameObject.SetActive(true);
		label.GetComponent<Animator>().SetBool("ShowName", true);

		//Lock rules
		float progress = 1;
		Debug.Log("UNLOCKED: " + PlayerData.Instance.LevelForKey("VENUES_UNLOCKED"));
		// Same unlock rule as DidFinishLoading; unlocked venues get _Progress 0, locked ones keep
		// 1 and show the lock, which is the value AnimateSepia fades from.
		if (PlayerData.Instance.LevelForKey("VENUES_UNLOCKED") > data.venueValue) {
			progress = 0;
			label.GetComponent<Animator>().SetBool("ShowProgress", true);
			if (PlayerData.Instance.LevelForKey(venueBoostKey) == 0) {
				label.GetComponent<Animator>().SetBool("ShowBoost", true);
			}
			else {
				label.GetComponent<Animator>().SetBool("ShowBoosted", true);
				label.GetComponent<Animator>().SetBool("ShowName", false);
			}
		}
		else {
			label.GetComponent<Animator>().SetBool("ShowLock", true);
		}
		this.spriter.material.SetFloat("_Progress", progress);


	}

	void AnimateEarnedCoinsEvent(EarnCoinsFromVenueEvent earnEvent) {

		if (PlayerData.Instance.GetCurrentVenue() == data.venueValue) {
			PPCurrencySpawner spawner = GameObject.FindWithTag("CoinLayer").GetComponent<PPCurrencySpawner>();

			// Coins earned since the last shown total, e.g. 1500 current and 1000 previous gives
			// 500, truncated to int before the coin counts are chosen.
			float coins = PlayerData.Instance.CurrentCoins - PlayerData.Instance.FloatForKey("PREVIOUS_DAY_COINS");
			CurrencyValueCount valueCount = PPCurrencySpawner.CoinCountForValue((int)coins);

			spawner.SpawnItem(this.transform.position, PlayerData.Instance.FloatForKey("PREVIOUS_DAY_COINS"), valueCount, CurrencyType.Coin, 1);

			// Raising the previous total to the current one and clearing the animate flag stops
			// the same coins from being shown again; the save then persists both.
			PlayerData.Instance.SetFloatValue("PREVIOUS_DAY_COINS", PlayerData.Instance.CurrentCoins);
			PlayerData.Instance.SetKeyValue("ANIMATE_PREVIOUS_DAY_COINS", 0);

			PlayerManager.Instance.Save();
		}
	}

	public void DidPressVenue() {
		// A press goes through only with no tutorial lock, loaded data, an existing current frame,
		// and that frame not already the venue frame.
		if (tutorialLock == false && data != null && PPFrameManager.Instance.CurrentFrame != null && PPFrameManager.Instance.CurrentFrame.Identifier != "VENUEFRAME") {
			bouncer.Bounce();
			audioSource.clip = didPressClip;
			AudioManager.PlaySFX(audioSource);
			
			Frame currentFrame = PPFrameManager.Instance.CurrentFrame;
			Frame nextFrame = PPFrameManager.Instance.FrameFromTop(1);
			currentFrame.Hide(true);
			nextFrame.Hide(true);
			
			GameObject blurBackground = GameObject.FindGameObjectWithTag("BlurBackground");
			if (blurBackground != null && blurBackground.GetComponent<BlurShaderPanel>() != null) {
				blurBackground.GetComponent<BlurShaderPanel>().ShowBlur(true);
			}

			PPFrameManager.Instance.ShowVenue(data.venueValue);
			
			EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_MAP_VENUE"));
		}
	}
	public class VenuePurchaseEvent : GameEvent
	{
		public VenuePurchaseEvent() {
		}
	}

	public class EarnCoinsFromVenueEvent : GameEvent
	{
		public EarnCoinsFromVenueEvent() {
		}
	}

	public class VenueBoostedEvent : GameEvent
	{
		public VenueBoostedEvent() {
		}
	}

	public void OnPointerClick(PointerEventData eventData) {
		DidPressVenue();
	}

	/// <summary>
	/// The five listeners added here are removed again in OnDisable.
	/// </summary>
	public void OnEnable() {
		EventManager.Instance.AddListener<TutorialActionEvent>(TutorialEventReceived);
		EventManager.Instance.AddListener<LoadingFinishEnd>(DidFinishLoading);
		EventManager.Instance.AddListener<VenuePurchaseEvent>(DidPurchaseEvent);
		EventManager.Instance.AddListener<EarnCoinsFromVenueEvent>(AnimateEarnedCoinsEvent);
		EventManager.Instance.AddListener<VenueBoostedEvent>(DidBoostVenue);
	}

	public void OnDisable() {
		if (EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<TutorialActionEvent>(TutorialEventReceived);
			EventManager.Instance.RemoveListener<LoadingFinishEnd>(DidFinishLoading);
			EventManager.Instance.RemoveListener<VenuePurchaseEvent>(DidPurchaseEvent);
			EventManager.Instance.RemoveListener<EarnCoinsFromVenueEvent>(AnimateEarnedCoinsEvent);
			EventManager.Instance.RemoveListener<VenueBoostedEvent>(DidBoostVenue);
		}
	}

	public void TutorialEventReceived(TutorialActionEvent tutorialEvent) {
		// Pairs are handled in order, so a later ALL or matching venueLockKey overrides an earlier
		// one; a value that fails to parse reads as false and locks the venue.
		if (tutorialEvent.eventKey == "ActivateInteractables") {
			foreach(ActionKeyPair pair in tutorialEvent.table) {
				bool val;
				bool.TryParse(pair.value, out val);

				if (pair.key == "ALL") {
					tutorialLock = !val;
				}
				else if (pair.key == this.data.venueLockKey) {
					tutorialLock = !val;
				}
			}
		}
	}
}
