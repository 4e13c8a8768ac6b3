// The start's scene: it plays Unity's part in loading one. It builds, out of the game's real components,
// the objects that a scene file would hold, fills their serialized fields, reads the data assets from
// example/Data, and activates it all at once, so Awake and OnEnable run as Unity runs them.
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Lanretor.UI;
using Lanretor.AssetLoader;
using PotionPunch.UI;
using SmartLocalization.Editor;

public class DemoScene {
	public MapManager map;
	public PPFrameManager frameManager;
	public Frame mapFrame, topFrame;
	public ShopFrame shopFrame;
	public ShopPanel shopPanel;
	public ShopUpgradePanel upgradePanel;
	public ReviewFrame reviewFrame;
	public VenueManager venueManager;
	public TableManager tableManager;
	public BlurShaderPanel blur;
	public PPCurrencySpawner coinLayer;

	/// <summary>
	/// The data classes keep their values in public fields, not properties, so IncludeFields is
	/// needed; the enum converter reads enums from their names in the JSON.
	/// </summary>
	static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

	public static T Load<T>(string name) {
		// Reads Data/<name>.json next to the executable; for example, Load<VenueList>("venues")
		// reads Data/venues.json.
		return JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name + ".json")), Options);
	}

	/// <summary>
	/// An object under parent with the components in order; under an inactive parent none of them wakes.
	/// </summary>
	public static GameObject Make(string name, Transform parent, params Type[] types) {
		// Only RectTransform goes to the constructor, so the object starts with it as its
		// transform; the loop below skips it so it is not added twice.
		GameObject go = new GameObject(name, Array.FindAll(types, type => type == typeof(RectTransform)));
		go.transform.SetParent(parent);
		foreach (Type type in types) {
			if (type != typeof(RectTransform)) go.AddComponent(type);
		}
		return go;
	}

	static T Add<T>(string name, Transform parent) where T : Component {
		return Make(name, parent, typeof(T)).GetComponent<T>();
	}

	/// <summary>
	/// Fills a serialized field, private ones too, as Unity does when it loads a scene.
	/// </summary>
	static void Set(object target, string field, object value) {
		// The loop walks from the runtime type up through its base types, because GetField does
		// not return private fields declared in a base class. It ends only when it finds a
		// declaring type, so field must name a field somewhere in that chain.
		for (Type type = target.GetType(); ; type = type.BaseType) {
			FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info != null) {
				info.SetValue(target, value);
				return;
			}
		}
	}

	/// <summary>
	/// Identifier is what PPFrameManager matches when it shows a frame by name. SetActive here sets
	/// only the frame's own flag; it takes effect when the root is activated.
	/// </summary>
	static T MakeFrame<T>(string name, string identifier, Transform parent, bool shown) where T : Frame {
		T frame = Add<T>(name, parent);
		frame.Identifier = identifier;
		frame.gameObject.SetActive(shown);
		return frame;
	}

	static Text MakeText(string name, Transform parent, params Type[] more) {
		// Text is added first, then the extra types in the order given, for example Outline and
		// then LocalizedText.
		return Make(name, parent, [typeof(Text), .. more]).GetComponent<Text>();
	}

	public static DemoScene Build() {
		// AssetLoader combines this path with each bundle name, so it has to be set before loading
		// starts.
		Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		DemoScene scene = new DemoScene();
		GameObject root = new GameObject("Scene");
		// While the root is inactive, nothing beneath it runs Awake or OnEnable; all of it wakes
		// together at the end, once every field is filled.
		root.SetActive(false);
		// Prefabs stay under an object that is never activated, so they never run.
		Transform prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);

		VenueList venues = Load<VenueList>("venues");
		GameObject particles = Make("Bubbles", prefabs, typeof(ParticleSystem), typeof(ParticleSystemRenderer));
		Make("Foam", particles.transform, typeof(ParticleSystem), typeof(ParticleSystemRenderer));
		// The particle prefab and the music clip cannot come from the JSON, so they are attached
		// to the first venue here.
		venues.venues[0].backgroundParticles = particles;
		venues.venues[0].music = new AudioClip { name = "harbour_theme" };

		GameObject managers = Make("Managers", root.transform, typeof(EventManager), typeof(PlayerManager), typeof(AssetLoader), typeof(GameManager),
			typeof(AudioSource), typeof(BGMPlayer), typeof(AdEventCaller), typeof(LoadingManager));
		// GameManager, MapManager and VenueManager all get this one venues object, so they share
		// the particles and music set above.
		managers.GetComponent<GameManager>().venueList = venues;
		// The music player uses the AudioSource on its own object.
		managers.GetComponent<BGMPlayer>().bgmSource = managers.GetComponent<AudioSource>();

		Transform canvas = Make("Canvas", root.transform, typeof(RectTransform)).transform;
		canvas.gameObject.tag = "GameCanvas";
		scene.blur = Add<BlurShaderPanel>("BlurBackground", canvas);
		scene.blur.gameObject.tag = "BlurBackground";
		scene.blur.blurImage = Add<Image>("Blur", scene.blur.transform);
		// The blur image starts hidden, which is the state HideBlur leaves it in; ShowBlur turns
		// it on.
		scene.blur.blurImage.gameObject.SetActive(false);
		scene.coinLayer = Add<PPCurrencySpawner>("CoinLayer", canvas);
		scene.coinLayer.gameObject.tag = "CoinLayer";
		// Only coins have a prefab: SpawnItem indexes this array by (int)type, and Coin is 0.
		scene.coinLayer.currencyPrefabs = new GameObject[] { Make("Coin", prefabs, typeof(Image)) };

		// The map: venues with their labels, and the fog sprites.
		GameObject label = Make("VenueLabel", prefabs, typeof(RectTransform), typeof(Animator), typeof(MapVenueLabel));
		MapVenueLabel venueLabel = label.GetComponent<MapVenueLabel>();
		venueLabel.nameText = MakeText("Name", label.transform);
		venueLabel.progressFill = Add<Image>("Progress", label.transform);
		venueLabel.boostText = MakeText("Boosts", label.transform);
		venueLabel.lockImage = Make("Lock", label.transform, typeof(Image));
		GameObject venuePrefab = Make("MapVenue", prefabs, typeof(BoxCollider2D), typeof(GenericButton), typeof(JellyBouncer), typeof(AudioSource), typeof(MapVenue));
		MapVenue mapVenue = venuePrefab.GetComponent<MapVenue>();
		mapVenue.mapVenuePrefab = label;
		mapVenue.audioSource = venuePrefab.GetComponent<AudioSource>();
		mapVenue.particleSystem = Add<ParticleSystem>("Sparks", venuePrefab.transform);
		mapVenue.boostParticleSystem = Add<ParticleSystem>("BoostSparks", venuePrefab.transform);
		mapVenue.didPressClip = new AudioClip { name = "press" };
		mapVenue.didUnlockClip = new AudioClip { name = "unlock" };
		GameObject spritePrefab = Make("MapSprite", prefabs, typeof(SpriteRenderer), typeof(MapSprite));
		spritePrefab.GetComponent<MapSprite>().spriteRenderer = spritePrefab.GetComponent<SpriteRenderer>();
		// The map sits under the root, so it wakes at activation; its two prefabs stay dormant
		// under Prefabs.
		scene.map = Add<MapManager>("Map", root.transform);
		scene.map.mapVenuePrefab = venuePrefab;
		scene.map.mapSpritePrefab = spritePrefab;
		scene.map.mapAssets = Load<MapAssetList>("map");
		scene.map.venueList = venues;

		// The venue and its table, which loading prepares.
		scene.venueManager = Add<VenueManager>("Venue", root.transform);
		// Set fills fields that VenueManager does not expose; its public fields are assigned
		// directly below.
		Set(scene.venueManager, "upgradeList", Load<VenueUpgradeList>("upgrades"));
		Set(scene.venueManager, "venueList", venues);
		scene.venueManager.backgroundImage = Add<SpriteRenderer>("Background", scene.venueManager.transform);
		// VenueManager now has two children, Background and Particles; Program counts any children
		// beyond these two as decorations.
		scene.venueManager.particlePlacement = Make("Particles", scene.venueManager.transform).transform;
		scene.tableManager = Add<TableManager>("Table", root.transform);
		Set(scene.tableManager, "mixingTable", Add<SpriteRenderer>("MixingTable", scene.tableManager.transform));
		Set(scene.tableManager, "smallTable", Add<SpriteRenderer>("SmallTable", scene.tableManager.transform));
		Set(scene.tableManager, "tableAssets", Load<TableAssets>("tables"));

		// The frames: the map under a top frame, and those that open over them.
		scene.mapFrame = MakeFrame<Frame>("MapFrame", "MAPFRAME", canvas, true);
		scene.topFrame = MakeFrame<Frame>("TopFrame", "TOPFRAME", canvas, true);
		scene.reviewFrame = MakeFrame<ReviewFrame>("ReviewFrame", "REVIEWFRAME", canvas, false);
		scene.reviewFrame.mainModal = Make("Main", scene.reviewFrame.transform);
		scene.reviewFrame.rateModal = Make("Rate", scene.reviewFrame.transform);
		scene.reviewFrame.feedbackModal = Make("Feedback", scene.reviewFrame.transform);
		scene.shopFrame = MakeFrame<ShopFrame>("ShopFrame", "SHOPFRAME", canvas, false);
		scene.frameManager = Add<PPFrameManager>("FrameManager", root.transform);
		// The stack starts bottom first, so CurrentFrame is TOPFRAME until something else is
		// shown.
		scene.frameManager.frames.Add(scene.mapFrame);
		scene.frameManager.frames.Add(scene.topFrame);
		// ShowFrame by identifier searches only this array, so VENUEFRAME, INAPPCOINS and
		// INAPPGEMS can be shown only because they are listed here.
		scene.frameManager.allFrames = new Frame[] { scene.mapFrame, scene.topFrame, scene.reviewFrame, scene.shopFrame,
			MakeFrame<Frame>("VenueFrame", "VENUEFRAME", canvas, false), MakeFrame<Frame>("InAppCoins", "INAPPCOINS", canvas, false),
			MakeFrame<Frame>("InAppGems", "INAPPGEMS", canvas, false) };

		// The shop: its rows, its list and its upgrade panel.
		GameObject row = Make("ShopRow", prefabs, typeof(RectTransform), typeof(ShopItem));
		ShopItem shopItem = row.GetComponent<ShopItem>();
		// The title is one object carrying Text, Outline and LocalizedText; both the title field
		// and the localized field point at it.
		Text title = MakeText("Title", row.transform, typeof(Outline), typeof(LocalizedText));
		Set(shopItem, "titleText", title);
		Set(shopItem, "localizedTitleText", title.GetComponent<LocalizedText>());
		Text newText = MakeText("New", row.transform);
		// The "new" label starts hidden.
		newText.gameObject.SetActive(false);
		Set(shopItem, "newText", newText);
		// Each name serves both as the child object's name and as the ShopItem field that the
		// child fills.
		foreach (string image in new string[] { "buyIndicator", "expandSign", "backgroundImage", "ratingFill", "ratingBg" }) {
			Set(shopItem, image, Add<Image>(image, row.transform));
		}
		Set(shopItem, "button", Add<Button>("Button", row.transform));
		// The row was made with a RectTransform, so this field gets that RectTransform.
		Set(shopItem, "transformRect", row.transform);
		RatingPanel ratings = Add<RatingPanel>("Ratings", row.transform);
		ratings.fill = Add<Image>("Fill", ratings.transform);
		Set(shopItem, "ratings", ratings);

		// ShopFrame.panel and scene.shopPanel both refer to the same panel.
		scene.shopFrame.panel = scene.shopPanel = Add<ShopPanel>("ShopPanel", scene.shopFrame.transform);
		scene.shopPanel.indicator = Make("Indicator", scene.shopPanel.transform);
		GameObject grid = Make("Grid", scene.shopPanel.transform, typeof(RectTransform), typeof(GridLayoutGroup));
		((RectTransform)grid.transform).sizeDelta = new Vector2(600, 0);
		grid.GetComponent<GridLayoutGroup>().cellSize = new Vector2(0, 100);
		grid.GetComponent<GridLayoutGroup>().spacing = new Vector2(0, 10);
		Set(scene.shopPanel, "gridLayout", grid.GetComponent<GridLayoutGroup>());
		Set(scene.shopPanel, "shopItemPrefab", row);
		Set(scene.shopPanel, "shopItemList", Load<ShopItemList>("shop"));
		Set(scene.shopPanel, "venueItemList", Load<ShopItemList>("shopvenues"));
		Set(scene.shopPanel, "audioSource", scene.shopPanel.gameObject.AddComponent<AudioSource>());
		Set(scene.shopPanel, "upgradeAudio", new AudioClip { name = "upgrade" });
		Set(scene.shopPanel, "switchTabButton", Add<Button>("SwitchTab", scene.shopPanel.transform));
		Set(scene.shopPanel, "activeTab", MakeText("ActiveTab", scene.shopPanel.transform, typeof(LocalizedText)).GetComponent<LocalizedText>());
		Set(scene.shopPanel, "inactiveTab", MakeText("InactiveTab", scene.shopPanel.transform, typeof(LocalizedText)).GetComponent<LocalizedText>());
		scene.upgradePanel = Add<ShopUpgradePanel>("UpgradePanel", scene.shopFrame.transform);
		scene.upgradePanel.titleText = MakeText("Title", scene.upgradePanel.transform);
		scene.upgradePanel.priceText = MakeText("Price", scene.upgradePanel.transform);
		scene.upgradePanel.buyButton = Add<Button>("Buy", scene.upgradePanel.transform);
		Set(scene.shopPanel, "upgradePanel", scene.upgradePanel);

		// Activating the root runs Awake and then OnEnable on every active object beneath it, with
		// all fields already in place. Hidden frames and everything under Prefabs do not run, and
		// LoadingManager's Start begins on the first frame.
		root.SetActive(true);
		return scene;
	}
}
