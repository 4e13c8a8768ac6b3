/*
 * Dresses the scene for the active venue. As a frame loader, AssetsToLoad lists the background
 * bundle plus the bundles of upgrade groups for the venue's arrival, duration, patience and tip
 * levels. Load then adds one sprite per upgrade item and calls SetVenue for the background,
 * particles and music. The levels table persists across loads, so items are only added for levels
 * above those already built.
 */
using UnityEngine;
using System.Collections;
using Lanretor.AssetLocation;
using Lanretor.AssetLoader;
using System.Collections.Generic;

public class VenueManager : MonoBehaviour, IFrameLoad
{
	//Members
	[SerializeField]
	private VenueUpgradeList upgradeList;
	
	[SerializeField]
	private VenueList venueList;

	/// <summary>
	/// Highest level already built per key, such as tip2; kept between Load calls so the same
	/// upgrade items are not added again.
	/// </summary>
	private Hashtable levels;

	public SpriteRenderer backgroundImage;

	public Transform particlePlacement;

	private GameObject particles;

	//Methods

	void Awake() {
		levels = new Hashtable();
	}

	/// <summary>
	/// Sets the background sprite, plus particles and music when data has them; with no music, the
	/// current clip is left as it is.
	/// </summary>
	public void SetVenue(VenueData data) {
		backgroundImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(data.background.assetName, typeof(Sprite));

		// The particles of an earlier call are replaced, not piled up.
		if (particles != null) {
			Destroy(particles);
		}

		if (data.backgroundParticles != null) {
			particles = GameObject.Instantiate(data.backgroundParticles);
			particles.transform.SetParent(particlePlacement);
			particles.transform.localPosition = Vector3.zero;

			// The root particle system and each direct child are drawn at -480, above the
			// background at -500; deeper descendants are not changed.
			ParticleSystemRenderer particleRenderer = particles.GetComponent<ParticleSystem>().GetComponent<ParticleSystemRenderer>();
			particleRenderer.sortingOrder = -480;

			foreach(Transform child in particles.transform) {
				particleRenderer = child.GetComponent<ParticleSystem>().GetComponent<ParticleSystemRenderer>();
				particleRenderer.sortingOrder = -480;
			}
		}

		if (data.music != null) {
			BGMPlayer.Instance.bgmSource.clip = data.music;
			BGMPlayer.Instance.bgmSource.time = 0;
			BGMPlayer.Instance.bgmSource.loop = true;
		}

	}

	public void Load() {
		int currentVenueIndex = PlayerData.Instance.LevelForKey("VENUE_ACTIVE");
		int durationLevel = PlayerData.Instance.LevelForKey("DURATION_VENUE" + currentVenueIndex);
		int patienceLevel = PlayerData.Instance.LevelForKey("PATIENCE_VENUE" + currentVenueIndex);
		int tipsLevel = PlayerData.Instance.LevelForKey("TIP_VENUE" + currentVenueIndex);
		int arrivalLevel = PlayerData.Instance.LevelForKey("ARRIVAL_VENUE" + currentVenueIndex);
		
		// Upgrade items are built only while the current venue is below 4; other venues just get
		// their background.
		if (PlayerData.Instance.GetCurrentVenue() < 4) {
			
			Hashtable table = new Hashtable();
			
			// Keys join the category name and the venue index, e.g. tip2 for venue 2, and are also
			// used to look up the upgradeList category.
			table.Add("arrival" + currentVenueIndex, arrivalLevel);
			table.Add("duration" + currentVenueIndex, durationLevel);
			table.Add("patience" + currentVenueIndex, patienceLevel);
			table.Add("tip" + currentVenueIndex, tipsLevel);
			
			foreach (string key in table.Keys) {
				int value = (int)table[key];
				// A level not above the remembered one is skipped, e.g. with tip2 remembered at 3,
				// level 3 adds nothing, while level 4 is recorded and its collection built.
				if (levels.Contains(key) && ((int)levels[key] >= value)) {
					continue;
				}
				else {
					levels[key] = value;
				}
				VenueUpgradeCategory category = upgradeList.CategoryForKey(key);
				VenueGroupCollection collection = category.CollectionForIndex(value);
				// A level without a collection adds nothing but is still remembered.
				if (collection != null) {
					foreach(string group in collection.groupNames) {
						VenueUpgradeGroup upgradeGroup = upgradeList.GroupForKey(group);
						foreach(VenueUpgradeItem item in upgradeGroup.items) {
							AddVenueUpgradeItem(item);
						}
					}
				}
			}
		}
		
		backgroundImage.sortingOrder = -500;
		
		// The venue list from GameManager is indexed by VENUE_ACTIVE, which must fall within that
		// array.
		VenueData[] venueData = GameManager.Instance.GetVenueList();
		int venueIndex = PlayerData.Instance.LevelForKey("VENUE_ACTIVE");
		SetVenue(venueData[venueIndex]);
	}

	/// <summary>
	/// Creates a bare sprite object under this manager from the item's transform values; drawOrder
	/// stacks it relative to the background, e.g. drawOrder 5 gives -495.
	/// </summary>
	void AddVenueUpgradeItem(VenueUpgradeItem item) {
		GameObject upgradeItem = new GameObject(item.assetName, typeof(SpriteRenderer));
		upgradeItem.transform.SetParent(this.transform);
		upgradeItem.transform.localPosition = item.position;
		upgradeItem.transform.localRotation = Quaternion.Euler(item.rotation);
		upgradeItem.transform.localScale = item.scale;

		SpriteRenderer spriteRenderer = upgradeItem.GetComponent<SpriteRenderer>();
		spriteRenderer.sortingOrder = -500 + item.drawOrder;

		spriteRenderer.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(item.assetName, typeof(Sprite));
	}

	/// <summary>
	/// Follows Load's key and level logic without the levels check, so it lists the group bundles
	/// for every current level even when their items were already built.
	/// </summary>
	public List<string> AssetsToLoad() {
		List<string> list = new List<string>();
		
		//upgrade bundles
		
		int currentVenueIndex = PlayerData.Instance.LevelForKey("VENUE_ACTIVE");
		list.Add(venueList.GetVenueForIndex(currentVenueIndex).background.assetBundleName);

		if (PlayerData.Instance.GetCurrentVenue() < 4) {
			int durationLevel = PlayerData.Instance.LevelForKey("DURATION_VENUE" + currentVenueIndex);
			int patienceLevel = PlayerData.Instance.LevelForKey("PATIENCE_VENUE" + currentVenueIndex);
			int tipsLevel = PlayerData.Instance.LevelForKey("TIP_VENUE" + currentVenueIndex);
			int arrivalLevel = PlayerData.Instance.LevelForKey("ARRIVAL_VENUE" + currentVenueIndex);

			Hashtable table = new Hashtable();

			table.Add("arrival" + currentVenueIndex, arrivalLevel);
			table.Add("duration" + currentVenueIndex, durationLevel);
			table.Add("patience" + currentVenueIndex, patienceLevel);
			table.Add("tip" + currentVenueIndex, tipsLevel);

			foreach (string key in table.Keys) {
				int value = (int)table[key];
				VenueUpgradeCategory category = upgradeList.CategoryForKey(key);
				VenueGroupCollection collection = category.CollectionForIndex(value);

				if (collection != null) {
					foreach(string group in collection.groupNames) {
						VenueUpgradeGroup upgradeGroup = upgradeList.GroupForKey(group);
						list.Add(upgradeGroup.assetBundleName);
					}
				}
			}
		}
		return list;
	}
}
