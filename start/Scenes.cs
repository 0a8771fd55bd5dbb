// The scenes the engine would load, one builder each: the objects the code finds by name, path, tag or
// type, with the components and inspector values it cannot run without.
using UnityEngine;

/// <summary>
/// Builds each scene as a plain object tree. Register ties build indexes to builders, and every
/// builder goes through Child, so the names, parents and active flags below are the ones that name
/// and path lookups elsewhere rely on.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Program.Main calls this before Engine.Run, so both builders are registered before the
	/// command loop starts.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene(0, "Title", BuildTitle);
		Engine.RegisterScene(1, "GameScene", BuildGameScene);
	}

	/// <summary>
	/// With a null parent the object lands at the scene root, as GameManager, NetInfo and the other
	/// managers do; the name given here is the one GameObject.Find and transform.Find match
	/// against.
	/// </summary>
	static GameObject Child(GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		// Assigning transform.parent keeps the child's world position, so a child made before its
		// parent is moved follows the parent, as the TutorialUI children do.
		if (parent != null) go.transform.parent = parent.transform;
		// The active flag is set after parenting. An inactive object hides itself and all of its
		// descendants from GameObject.Find, though transform.Find on the parent still reaches
		// them.
		go.SetActive(active);
		return go;
	}

	static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
	{
		// The component is returned instead of the object; callers reach the new child through its
		// gameObject and hang further children on it.
		return Child(parent, name, active).AddComponent<T>();
	}

	static UIButtonMessage Button(GameObject parent, string name, GameObject target, string functionName)
	{
		// A press sends functionName to target. Most lobby buttons point at their own window
		// object, and the run buttons point at the GameFrame object.
		UIButtonMessage button = Child<UIButtonMessage>(parent, name);
		button.target = target;
		button.functionName = functionName;
		return button;
	}

	static T Prefab<T>(string path) where T : Component
	{
		// The path is relative to a Resources folder. If the asset is missing, the cast yields
		// null and GetComponent then throws; an asset without T gives null.
		return ((GameObject)Resources.Load(path)).GetComponent<T>();
	}

	static T Disabled<T>(T behaviour) where T : Behaviour
	{
		// Returning the same behaviour lets a caller add and configure a tween in one expression
		// without it starting on its own.
		behaviour.enabled = false;
		return behaviour;
	}

	// A clip of blank art with the methods it calls on its object, each written "Method@seconds".
	static exSpriteAnimClip Clip(string name, params string[] events)
	{
		exSpriteAnimClip clip = new exSpriteAnimClip { name = name };
		// Events keep the order given, and a clip given no events, such as pet_ani_fire, gets an
		// empty list.
		foreach (string e in events) clip.eventInfos.Add(new exSpriteAnimClip.EventInfo(e));
		return clip;
	}

	// A window that waits above the screen and slides down when shown.
	static TweenPosition Slide(GameObject window, float z)
	{
		// The window is parked 1000 units above centre at its own depth z. The slide's from is
		// read back from this position, so this line must stay before it.
		window.transform.localPosition = new Vector3(0f, 1000f, z);
		TweenPosition slide = window.AddComponent<TweenPosition>();
		slide.from = window.transform.localPosition;
		// It ends at the centre, at the same z, so only the height changes: for z -5 it goes from
		// (0, 1000, -5) to (0, 0, -5).
		slide.to = new Vector3(0f, 0f, z);
		slide.duration = 0.3f;
		// The tween is left off so that nothing slides until whoever shows the window enables it.
		slide.enabled = false;
		return slide;
	}

	// A window's list: a grid in a clipped, draggable panel.
	static UIGridEx Grid(GameObject window)
	{
		// The returned grid sits two levels below the window, at window/Panel/Grid; the panel
		// holds both the clipping panel and the drag handler.
		GameObject panel = Child(window, "Panel");
		panel.AddComponent<UIPanel>();
		panel.AddComponent<UIDraggablePanel>();
		return Child<UIGridEx>(panel, "Grid");
	}

	// The UI root with its camera (LogoSkip casts its rays from UI/Camera).
	static GameObject UIRoot()
	{
		// Each builder calls this, so each scene gets its own root named UI; the overlay, the
		// message boxes and the download panel hang under it.
		GameObject ui = Child(null, "UI");
		Child<Camera>(ui, "Camera");
		return ui;
	}

	// The network status overlay: a label, the spinner and the panel whose alpha shows it.
	static void NetworkStatusPanel(GameObject parent)
	{
		GameObject go = Child(parent, "NetworkStatus");
		// The status component and the UIPanel share one object, so that panel's alpha covers both
		// the label and the spinner below it.
		NetworkStatus status = go.AddComponent<NetworkStatus>();
		status.panelNetWorkStatus = go.AddComponent<UIPanel>();
		status.goLoading = Child(go, "Loading");
		Child<UILabel>(go, "Label");
	}

	// MessageBoxManager with the message box that each box is copied from. The buttons carry
	// MsgBoxEventReceiver, which reads the answer from their names and the box from their grandparent.
	static void MessageBoxes(GameObject parent)
	{
		// Only the manager and the box are active; every group and layout inside the box starts
		// off, so a new box shows nothing until its style switches its parts on.
		MessageBoxManager manager = Child<MessageBoxManager>(parent, "MessageBoxManager");
		MessageBox box = Child<MessageBox>(manager.gameObject, "MessageBox");
		// (1000, 1000) keeps the box that others are copied from off screen, while its z of -1
		// keeps it in front of the UI plane.
		box.transform.localPosition = new Vector3(1000f, 1000f, -1f);
		manager.goMessageBox = box;
		GameObject go = box.gameObject;
		box.goBGLayer = Child(go, "BGLayer", false);
		box.goBGImageLayer = Child(go, "BGImageLayer", false);
		box.goCommon = Child(go, "Common", false);
		box.goSimple = Child(box.goCommon, "Simple", false);
		box.labelSimleMessage = Child<UILabel>(box.goSimple, "Message");
		box.goWait = Child(box.goCommon, "Wait", false);
		box.labelWaitMessage = Child<UILabel>(box.goWait, "Message");
		box.goNotice = Child(box.goCommon, "Notice", false);
		box.labelNoticeTitle = Child<UILabel>(box.goNotice, "Title");
		box.labelNoticeMessage = Child<UILabel>(box.goNotice, "Message");
		box.goNoMoney = Child(box.goCommon, "NoMoney", false);
		box.labelNoMoneyTitle = Child<UILabel>(box.goNoMoney, "Title");
		box.labelNoMoneyMessage = Child<UILabel>(box.goNoMoney, "Message");
		box.goTrade = Child(box.goCommon, "Trade", false);
		box.labelTradeMessage = Child<UILabel>(box.goTrade, "Message");
		box.labelTradePrice = Child<UILabel>(box.goTrade, "Price");
		box.goUpgrade = Child(box.goCommon, "Upgrade", false);
		box.goPost = Child(box.goCommon, "Post", false);
		box.labelPostMessage = Child<UILabel>(box.goPost, "Message");
		box.goReward = Child(box.goCommon, "Reward", false);
		box.labelRewardText = Child<UILabel>(box.goReward, "Text");
		box.labelRewardComment = Child<UILabel>(box.goReward, "Comment");
		box.goImageCommon = Child(go, "ImageCommon", false);
		box.goNoticeImage = Child(box.goImageCommon, "NoticeImage", false);
		box.labelNoticeImageTitle = Child<UILabel>(box.goNoticeImage, "Title");
		box.noticeImage = Child<UITexture>(box.goNoticeImage, "Image");
		box.noticeImageButtonMessage = Button(box.goNoticeImage, "ImageLink", null, "NoticeLinkURL");
		box.disableDays = Child<UILabel>(box.goNoticeImage, "DisableDays");
		NoticeCheckbox noticeCheckbox = Child<NoticeCheckbox>(box.goNoticeImage, "Checkbox");
		// One UICheckbox is shared by the box and by NoticeCheckbox, so both read the same checked
		// state.
		box.checkboxNotice = noticeCheckbox.checkboxDisable = noticeCheckbox.gameObject.AddComponent<UICheckbox>();
		box.checkboxNotice.startsChecked = false;
		// The checkbox starts unchecked each time, and OnActivate is the message it sends when it
		// changes.
		box.checkboxNotice.functionName = "OnActivate";
		GameObject buttons = Child(go, "Buttons");
		box.goOK = Child(buttons, "ButtonOK", false);
		box.goOKCancel_OK = Child(buttons, "ButtonOC_OK", false);
		box.goOKCancel_Cancel = Child(buttons, "ButtonOC_Cancel", false);
		box.goYesNo_Yes = Child(buttons, "ButtonYN_Yes", false);
		box.goYesNo_No = Child(buttons, "ButtonYN_No", false);
		// The image box's OK button is a second child named ButtonOK, so MsgBoxEventReceiver reads
		// the same answer from it as from the plain OK.
		box.goImageButtonOK = Child(buttons, "ButtonOK", false);
		// Buttons is a child of the box, which makes the box each button's grandparent, as the
		// receiver expects.
		foreach (GameObject button in new[] { box.goOK, box.goOKCancel_OK, box.goOKCancel_Cancel, box.goYesNo_Yes, box.goYesNo_No, box.goImageButtonOK })
			button.AddComponent<MsgBoxEventReceiver>();
	}

	// The download progress that DownloadManager shows while it preloads.
	static void DownloadProgress(GameObject parent)
	{
		// The manager sits at the scene root and only its panel goes under the UI; the panel
		// starts hidden, and its bar, percent and spinner come up with it.
		DownloadManager download = Child<DownloadManager>(null, "DownloadManager");
		download.goPanel = Child(parent, "DownloadPanel", false);
		download.percentBar = Child<UISlider>(download.goPanel, "PercentBar");
		download.labelPercent = Child<UILabel>(download.goPanel, "Percent");
		download.goLoading = Child(download.goPanel, "Loading");
	}

	// A logo that LogoImage fades out with its TweenAlpha; the tween reports to LogoSkip when done.
	static UITexture Logo(GameObject parent, string name, LogoSkip skip)
	{
		UITexture texture = Child<UITexture>(parent, name);
		// The tween is added switched off; from 1 to 0 after a 1 second delay over 1 second means
		// a logo stays fully shown for 1 second and is gone 2 seconds after its tween is enabled.
		TweenAlpha tween = Disabled(texture.gameObject.AddComponent<TweenAlpha>());
		tween.from = 1f;
		tween.to = 0f;
		tween.delay = 1f;
		tween.duration = 1f;
		tween.eventReceiver = skip.gameObject;
		// ShowNextLogo is sent to the LogoSkip object when the fade ends, which lets the intro
		// hand over to the second logo.
		tween.callWhenFinished = "ShowNextLogo";
		texture.gameObject.AddComponent<LogoImage>();
		return texture;
	}

	// Build index 0: the title and login.
	static void BuildTitle()
	{
		// The overlay, the boxes and the download panel are built first, so they exist under UI
		// before any title object that may reach them.
		GameObject ui = UIRoot();
		NetworkStatusPanel(ui);
		MessageBoxes(ui);
		DownloadProgress(ui);

		LogoSkip skip = Child<LogoSkip>(ui, "LogoSkip");
		BoxCollider skipArea = skip.gameObject.AddComponent<BoxCollider>();
		// The collider is sized from the screen in pixels at build time, so a tap anywhere on the
		// screen falls inside it, and a later resize does not change it.
		skipArea.size = new Vector3(Screen.width, Screen.height, 1f);
		skipArea.center = new Vector3(0f, 0f, 10f);
		// The logos are made in the order they are handed to NetInfo: TextureIntro first, then the
		// second one.
		UITexture intro = Logo(ui, "TextureIntro", skip);
		UITexture zennemex = Logo(ui, "TextureZENNEMEX", skip);

		TitleLogo title = Child<TitleLogo>(ui, "TitleLogo");
		title.logoSound = title.gameObject.AddComponent<AudioSource>();
		title.logoTitle01 = Child(title.gameObject, "Title01");
		title.logoTitle02 = Child(title.gameObject, "Title02");
		title.logoSlash = Child(title.gameObject, "Slash");

		// The login buttons sit in this panel, which NetInfo and NativeManager both hold, so
		// either can show or hide the whole row.
		UIPanel buttons = Child<UIPanel>(ui, "PanelButtons");
		NetInfo netInfo = Child<NetInfo>(null, "NetInfo");
		// Normal is the only DevMode value any scene sets.
		netInfo.DevMode = DevMode.Normal;
		netInfo.textureLogo = intro;
		netInfo.textureZENNEMEXLogo = zennemex;
		netInfo.panelButtons = buttons;
		netInfo.titleLogo = title;

		// NativeManager and NetInfo sit at the root; NativeManager keeps NetInfo and the two login
		// button objects it shows.
		NativeManager native = Child<NativeManager>(null, "NativeManager");
		native.netInfo = netInfo;
		native.panelButtons = buttons;
		// Both login buttons send their messages to the NativeManager object: OnLoginKakao and
		// OnLoginKakaoGuest.
		native.goKakao = Button(buttons.gameObject, "ButtonKakao", native.gameObject, "OnLoginKakao").gameObject;
		native.goKakaoGuest = Button(buttons.gameObject, "ButtonKakaoGuest", native.gameObject, "OnLoginKakaoGuest").gameObject;
	}

	// "GameScene": the lobby and the run. The windows' labels, sprites and buttons are the blanks that
	// the engine fills in for the fields left unset here.
	static void BuildGameScene()
	{
		GameObject ui = UIRoot();
		NetworkStatusPanel(ui);
		MessageBoxes(ui);
		// Here NativeManager gets no fields, unlike in the title scene, and sits at the root
		// again.
		Child<NativeManager>(null, "NativeManager");

		GameObject cameraObject = Child(null, "Main Camera");
		// The MainCamera tag is what lets Camera.main return this camera.
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		MoveCamera moveCamera = cameraObject.AddComponent<MoveCamera>();

		SoundManager sound = Child<SoundManager>(null, "SoundManager");
		// One clip per SoundType value from 0 up to, but not including, Last, each named after its
		// value, so index i and the name of (SoundType)i always match.
		sound.aAudio = new AudioClip[(int)SoundType.Last];
		for (int i = 0; i < sound.aAudio.Length; i++) sound.aAudio[i] = new AudioClip { name = ((SoundType)i).ToString() };
		sound.attackAudioSource = sound.gameObject.AddComponent<AudioSource>();
		sound.characterAudioSource = sound.gameObject.AddComponent<AudioSource>();
		sound.systemAudioSource = sound.gameObject.AddComponent<AudioSource>();
		sound.lobbyBGAudioSource = sound.gameObject.AddComponent<AudioSource>();
		// The fury music gets an array holding a single source.
		sound.furyBGAudioSource = new[] { sound.gameObject.AddComponent<AudioSource>() };

		EffectManager effects = Child<EffectManager>(null, "EffectManager");
		effects.goParticles = new GameObject[3];
		// Three inactive particle objects, named after the first three EffectList values.
		for (int i = 0; i < 3; i++) effects.goParticles[i] = Child(effects.gameObject, ((EffectList)i).ToString(), false);
		effects.aSpriteEffect = new SpriteEffect[(int)SpriteEffectType.Last];
		// For each SpriteEffectType below Last there is one inactive template named after the
		// type, with a sprite, a sprite font and an animation, plus the extras for its type added
		// below.
		for (int i = 0; i < effects.aSpriteEffect.Length; i++)
		{
			SpriteEffectType type = (SpriteEffectType)i;
			GameObject template = Child(effects.gameObject, type.ToString(), false);
			template.AddComponent<exSprite>();
			template.AddComponent<exSpriteFont>();
			exSpriteAnimation animation = template.AddComponent<exSpriteAnimation>();
			if (type == SpriteEffectType.HeartBreak) template.AddComponent<HeartBreakEffect>();
			// The pet's shot readies, then flies; the clips of these effects give them back to the pool at their end.
			if (type == SpriteEffectType.PetBullet)
			{
				template.AddComponent<PetBullet>();
				animation.animations.Add(Clip("pet_ani_readytofire", "OnFire@0.3"));
				animation.animations.Add(Clip("pet_ani_fire"));
			}
			if (type == SpriteEffectType.BodySkillEffect) animation.animations.Add(Clip("SkillAni", "CompleteSpriteEffect@1"));
			if (type == SpriteEffectType.EnemyDeath) animation.defaultAnimation = Clip("EnemyDeath_Ani", "CompleteSpriteEffect@0.5");
			if (type == SpriteEffectType.AcquireOrb)
			{
				animation.defaultAnimation = Clip("AcquireOrb_Ani", "CompleteSpriteEffect@0.5");
				animation.playAutomatically = true;
			}
			if (type == SpriteEffectType.FuryScoreMultiplierEffect)
			{
				Child<exSpriteFont>(template, "MultiplierValueText");
				Child<exSpriteFont>(template, "MultiplierText");
			}
			// SpriteEffect goes on after the type's own components. Its pool size of 2 means two
			// copies of each effect are meant to be ready.
			SpriteEffect effect = template.AddComponent<SpriteEffect>();
			effect.m_eType = type;
			effect.poolSize = 2;
			effects.aSpriteEffect[i] = effect;
		}

		GameObject frameObject = Child(null, "GameFrame");
		// GameFrame and GameNet share one object, so each message sent to it, such as OnAttack or
		// OnGameContinueOK, reaches both components.
		GameFrame frame = frameObject.AddComponent<GameFrame>();
		frameObject.AddComponent<GameNet>();
		frame.moveCamera = moveCamera;

		GameObject lobbyUI = Child(null, "LobbyUI");
		Child<Camera>(lobbyUI, "Camera");
		// UserInfoManager finds this window by the name LobbyWindow, and its arrow count refresh
		// finds the InvenWindow and ShopWindow objects by name; these three names must stay as
		// they are, and active.
		LobbyWindow lobby = Child<LobbyWindow>(lobbyUI, "LobbyWindow");
		lobby.invenWindow = Child<InvenWindow>(lobby.gameObject, "InvenWindow");
		ShopWindow shop = lobby.shopWindow = Child<ShopWindow>(lobby.gameObject, "ShopWindow");
		shop.gridItem = Grid(shop.gameObject);
		// Shop rows are copied from the ShopItem prefab found under Resources/Prefabs.
		shop.baseShopItem = Prefab<ShopItem>("Prefabs/ShopItem");
		lobby.gridSelectItem = Child<UIGridEx>(lobby.gameObject, "GridSelectItem");
		lobby.baseSelectItem = Prefab<SelectItem>("Prefabs/SelectItem");
		lobby.dailyRewardWindow = Child<DailyRewardWindow>(lobbyUI, "DailyRewardWindow", false);
		// There are seven days, Day1 to Day7, each with three prices and three pictures. The
		// window starts inactive, so GameObject.Find cannot reach these objects.
		lobby.dailyRewardWindow.aDailyRewardItem = new DailyRewardItem[7];
		for (int i = 0; i < 7; i++)
		{
			DailyRewardItem day = lobby.dailyRewardWindow.aDailyRewardItem[i] = Child<DailyRewardItem>(lobby.dailyRewardWindow.gameObject, "Day" + (i + 1));
			day.labelPrice = new[] { Child<UILabel>(day.gameObject, "Price1"), Child<UILabel>(day.gameObject, "Price2"), Child<UILabel>(day.gameObject, "Price3") };
			day.textureThumb = new[] { Child<UITexture>(day.gameObject, "Thumb1"), Child<UITexture>(day.gameObject, "Thumb2"), Child<UITexture>(day.gameObject, "Thumb3") };
		}
		Button(lobby.dailyRewardWindow.gameObject, "ButtonOK", lobby.dailyRewardWindow.gameObject, "OnOKDailyReward");
		Button(lobby.gameObject, "ButtonInven", lobby.gameObject, "OnInvenTab");
		Button(lobby.gameObject, "ButtonShop", lobby.gameObject, "OnShopTab");
		Button(lobby.gameObject, "ButtonStart", lobby.gameObject, "OnStartButton");
		// Each name gives a button and a message, as Message gives ButtonMessage sending
		// OnMessageButton to the lobby.
		foreach (string name in new[] { "Message", "Invite", "PastRank", "Setting", "School" })
			Button(lobby.gameObject, "Button" + name, lobby.gameObject, "On" + name + "Button");
		lobby.popWindow = Child<PopWindow>(lobbyUI, "PopWindow");
		lobby.popWindow.gridItem = Grid(lobby.popWindow.gameObject);
		// The pet window's grid is found by the path LobbyUI/PetWindow, which works only because
		// both objects are active when this line runs.
		Child<PetWindow>(lobbyUI, "PetWindow").gridItem = Grid(GameObject.Find("LobbyUI/PetWindow"));
		GridListWindow gridList = lobby.gridListWindow = Child<GridListWindow>(lobbyUI, "GridListWindow");
		gridList.gridList = Grid(gridList.gameObject);
		// The invite rewards: four slots, each with its invite count, reward and picture.
		gridList.goEvent = Child(gridList.gameObject, "Event");
		gridList.aLabelCount = new UILabel[4];
		gridList.aLabelReward = new UILabel[4];
		gridList.aEventThumb = new UITexture[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject slot = Child(gridList.goEvent, "Slot" + i);
			gridList.aLabelCount[i] = Child<UILabel>(slot, "Count");
			gridList.aLabelReward[i] = Child<UILabel>(slot, "Reward");
			gridList.aEventThumb[i] = Child<UITexture>(slot, "Thumb");
		}
		(lobby.rankWindow = Child<RankWindow>(lobbyUI, "RankWindow")).gridRank = Grid(GameObject.Find("LobbyUI/RankWindow"));
		// GamePopWindow holds the run's pop-up windows, which are built below as inactive
		// children.
		GameObject gamePop = Child<GamePopWindow>(lobbyUI, "GamePopWindow").gameObject;
		// Windows that their callers switch on; each exists once, so their references are filled in.
		// Labels whose parent group their window shows and hides.
		// The result window starts shown and hides itself half a second later.
		GameResultWindow result = Child<GameResultWindow>(lobbyUI, "GameResultWindow");
		// It slides in, and the end of its slide shows the new record.
		TweenPosition resultSlide = Slide(result.gameObject, -5f);
		resultSlide.eventReceiver = result.gameObject;
		resultSlide.callWhenFinished = "EndTweenPostion";
		// The best score sprite starts hidden and carries a TweenScale.
		result.bestScoreSprite = Child<UISprite>(result.gameObject, "BestScore", false);
		result.bestScoreSprite.gameObject.AddComponent<TweenScale>();
		result.labelMaxScore = Child<UILabel>(Child(result.gameObject, "MaxScore"), "Label");
		lobby.invenWindow.labelMessageCount = Child<UILabel>(Child(lobby.invenWindow.gameObject, "MessageBadge"), "Label");
		// Each window is named after its type's Name, which is why
		// transform.Find("GameContinueWindow") below can reach it while it is still inactive.
		foreach (System.Type window in new[] { typeof(GameContinueWindow), typeof(NewRecordWindow), typeof(RewardWindow),
			typeof(ChangeRankWindow), typeof(IntimacyWindow), typeof(FriendStatusWindow) })
			Child(gamePop, window.Name, false).AddComponent(window);
		GameObject continueWindow = gamePop.transform.Find("GameContinueWindow").gameObject;
		// The continue answers go to the GameFrame object, not to the window.
		Button(continueWindow, "ButtonOK", frameObject, "OnGameContinueOK");
		Button(continueWindow, "ButtonCancel", frameObject, "OnGameContinueCancel");
		// The overtaking animation: my row and the friend's swap, then OK or boast.
		ChangeRankWindow changeRank = gamePop.transform.Find("ChangeRankWindow").GetComponent<ChangeRankWindow>();
		changeRank.upRankItem = Child<RankItem>(changeRank.gameObject, "UpRankItem");
		changeRank.downRankItem = Child<RankItem>(changeRank.gameObject, "DownRankItem");
		changeRank.goButtons = Child(changeRank.gameObject, "Buttons");
		Button(changeRank.goButtons, "ButtonOK", gamePop, "OnOKChangeRank");
		Button(changeRank.goButtons, "ButtonPost", gamePop, "OnPostChangeRank");
		// The home tab's intimacy gauge opens the friendship picture.
		Button(lobby.invenWindow.gameObject, "ButtonIntimacy", gamePop, "OnShowInmacy");
		Button(gamePop.transform.Find("IntimacyWindow").gameObject, "ButtonOK", gamePop, "OnOKIntimacy");
		foreach (System.Type window in new[] { typeof(CouponWindow), typeof(AgreementWindow) })
			Child(lobbyUI, window.Name, false).AddComponent(window);
		// The sign-up pop-up waits off screen.
		lobby.schoolSignUpPopup = Child<SchoolSignUpPopup>(lobbyUI, "SchoolSignUpPopup");
		// Show(false) is called right after it is made, so it starts off screen.
		lobby.schoolSignUpPopup.Show(false);
		// Windows that slide in when a lobby button calls them.
		SettingWindow setting = lobby.settingWindow = Child<SettingWindow>(lobbyUI, "SettingWindow", false);
		// Sound, music, inverse control, push and low quality: each tells the window when it changes.
		UICheckbox[] checkboxes = { setting.checkboxBG = Child<UICheckbox>(setting.gameObject, "checkboxBG"), setting.checkboxFX = Child<UICheckbox>(setting.gameObject, "checkboxFX"),
			setting.checkboxIC = Child<UICheckbox>(setting.gameObject, "checkboxIC"), setting.checkboxPA = Child<UICheckbox>(setting.gameObject, "checkboxPA"), setting.checkboxLQ = Child<UICheckbox>(setting.gameObject, "checkboxLQ") };
		// All five boxes report to the settings window object.
		foreach (UICheckbox checkbox in checkboxes)
			checkbox.eventReceiver = setting.gameObject;
		PlaycountGachaWindow gacha = lobby.playcountGachaWindow = Child<PlaycountGachaWindow>(lobbyUI, "PlaycountGachaWindow", false);
		// The shop and the lobby hold the same gacha window object.
		shop.panelPlaycountGacha = gacha.gameObject;
		gacha.gridRank = Grid(gacha.gameObject);
		// Gacha rows are copied from the EventItem prefab.
		gacha.baseEventItem = Prefab<EventItem>("Prefabs/EventItem");
		// The "-N" label floats up and fades when a draw is paid.
		gacha.labelAnimation = Child<UILabel>(gacha.gameObject, "labelAnimation");
		gacha.labelAnimation.gameObject.AddComponent<TweenPosition>();
		gacha.labelAnimation.gameObject.AddComponent<TweenAlpha>();
		Button(gacha.gameObject, "ButtonStart", gacha.gameObject, "GachaStart");
		Button(gacha.gameObject, "ButtonClose", gacha.gameObject, "Hide");
		// My school's standing: three recommended friends and the top five schools.
		SchoolRankingWindow school = lobby.schoolRankingWindow = Child<SchoolRankingWindow>(lobbyUI, "SchoolRankingWindow");
		// Three friend labels, Friend1 to Friend3, and five rank labels, Rank1 to Rank5.
		school.labelFriend = new UILabel[3];
		for (int i = 0; i < school.labelFriend.Length; i++)
			school.labelFriend[i] = Child<UILabel>(school.gameObject, "Friend" + (i + 1));
		school.labelRank = new UILabel[5];
		for (int i = 0; i < school.labelRank.Length; i++)
			school.labelRank[i] = Child<UILabel>(school.gameObject, "Rank" + (i + 1));
		// The pause window and its buttons.
		GameObject pause = Child<GamePauseWindow>(lobbyUI, "GamePauseWindow").gameObject;
		// The pause window waits above the screen like the result window, but at z -10.
		Slide(pause, -10f);
		// Replay and Quit are sent to the pause window itself.
		Button(pause, "ButtonReplay", pause, "OnReplay");
		Button(pause, "ButtonQuit", pause, "OnQuit");

		// PanelGameUI is found later by the path PanelGameUI/FriendThumbnail, so it and the
		// thumbnail must stay active, at the root, under these names.
		GameObject gameUI = Child(null, "PanelGameUI");
		CharDescription description = Child<CharDescription>(gameUI, "CharDescriptionContent");
		Child<UILabel>(description.gameObject, "DescriptionLabel");
		Child<UITexture>(description.gameObject, "DescriptionTexture");
		Child<GameShopItemViewer>(gameUI, "GameShopItemViwer");
		// The rivals' and chests' friend picture: a frame child, a renderer and its resolution fit.
		GameObject thumbnail = Child(gameUI, "FriendThumbnail");
		Child<exSprite>(thumbnail, "Frame");
		thumbnail.AddComponent<MeshRenderer>();
		thumbnail.AddComponent<AutoResolution>();
		thumbnail.AddComponent<FriendThumbnail>();
		// Shadows is found by name in BuildRun, so it has to exist before that call.
		Child<BGDarkenLayer>(null, "BGDarkenLayer");
		Child<Shadows>(null, "Shadows");
		// BuildRun comes last because it looks up the friend thumbnail and Shadows made above.
		BuildRun(gameUI, frame);
	}

	// The run: the player and pet, the managers with their templates, and the HUD that GameManager drives.
	static void BuildRun(GameObject gameUI, GameFrame frame)
	{
		GameObject playerObject = Child(null, "MovePlayer");
		// The player carries the GamePlayer tag; its controller is 30 units in radius and 100
		// tall, and steps up to 10.
		playerObject.tag = "GamePlayer";
		CharacterController controller = playerObject.AddComponent<CharacterController>();
		controller.radius = 30f;
		controller.height = 100f;
		controller.stepOffset = 10f;
		MovePlayer player = playerObject.AddComponent<MovePlayer>();
		player.rangeCircle = Child<exSprite>(playerObject, "RangeCircle");
		player.attackRangeCircle = player.rangeCircle.gameObject.AddComponent<AttackRangeCircle>();
		player.attackRangeCircle.sprite = player.rangeCircle;
		player.goFuryEffect = Child(playerObject, "FuryEffect", false);
		player.playerShieldLeft = Child<CharacterShield>(playerObject, "ShieldLeft");
		player.playerShieldRight = Child<CharacterShield>(playerObject, "ShieldRight");
		// Only the right shield is set to Right; the left one keeps its default move type.
		player.playerShieldRight.eShieldMoveType = ShieldMoveType.Right;
		player.playerMarbleShield = Child<CharacterMarbleShield>(playerObject, "MarbleShield");

		GameObject petObject = Child(null, "MovePet");
		petObject.AddComponent<CharacterController>();
		MovePet pet = petObject.AddComponent<MovePet>();
		pet.petTargetPos = Child(playerObject, "PetTargetPos");
		// The pet's target is a child of the player, so it stays 100 units to the left of and 150
		// above the player as the player moves.
		pet.petTargetPos.transform.localPosition = new Vector3(-100f, 150f, 0f);

		GameManager game = Child<GameManager>(null, "GameManager");
		// Three cut scenes, each inactive, each with four bonus icons named after the first four
		// CutSceneIcon values.
		game.cutScene = new CutScene[3];
		for (int i = 0; i < 3; i++)
		{
			CutScene cut = game.cutScene[i] = Child<CutScene>(gameUI, "CutScene" + (i + 1), false);
			cut.bonusItem = new exSprite[4];
			for (int b = 0; b < 4; b++) cut.bonusItem[b] = Child<exSprite>(cut.gameObject, ((CutSceneIcon)b).ToString());
		}
		HeartPanel hearts = game.heartPanel = Child<HeartPanel>(gameUI, "HeartPanel");
		hearts.goHeart = Child(hearts.gameObject, "Heart", false);
		HelperPanel helpers = game.helperPanel = Child<HelperPanel>(gameUI, "HelperPanel");
		helpers.helperCutIn = Child<HelperCutIn>(gameUI, "HelperCutIn");
		// The player and the helper panel share the same two helper buttons.
		player.helperButton1 = helpers.helperButton[0] = Child<HelperButton>(helpers.gameObject, "HelperButton1");
		player.helperButton2 = helpers.helperButton[1] = Child<HelperButton>(helpers.gameObject, "HelperButton2");
		game.comboText = Child<ComboText>(gameUI, "ComboText");
		Child<UILabelCustom>(game.comboText.gameObject, "ComboLabel");
		game.cutsceneText = new CutSceneText[3];
		for (int i = 0; i < 3; i++)
			game.cutsceneText[i] = Child<CutSceneText>(gameUI, "CutSceneText" + (i + 1));
		game.comboEffect = Child<ComboEffect>(gameUI, "ComboEffect");

		CountDown count = frame.countDown = Child<CountDown>(gameUI, "CountDown");
		// The countdown gets three sprites, CountDown1 to CountDown3.
		for (int i = 1; i <= 3; i++) Child<exSprite>(count.gameObject, "CountDown" + i);
		frame.goReadyImage = Child(gameUI, "ReadyImage", false);
		frame.backGroundParticle = Child<BGParticle>(null, "BGParticle");
		frame.backGroundParticle.gameObject.AddComponent<ParticleEmitter>();
		game.LeftButtonPos = Child(gameUI, "LeftButtonPos");
		game.RightButtonPos = Child(gameUI, "RightButtonPos");
		// Attack sits under the left button position and Jump under the right; both, and Pause,
		// are sent to the GameFrame object.
		Button(game.LeftButtonPos, "ButtonAttack", frame.gameObject, "OnAttack");
		Button(game.RightButtonPos, "ButtonJump", frame.gameObject, "OnJump");
		Button(gameUI, "ButtonPause", frame.gameObject, "OnPause");

		// The tutorial's pop-up, with its own camera away from the map; a tap inside its end area ends a step.
		TutorialManager tutorial = Child<TutorialManager>(null, "TutorialManager");
		tutorial.tutorialText = Child(gameUI, "TutorialText", false);
		GameObject tutorialUI = Child(null, "TutorialUI");
		TutorialContents contents = tutorial.tutorialContents = Child<TutorialContents>(tutorialUI, "TutorialContents", false);
		contents.uiCamera = Child<Camera>(tutorialUI, "Camera");
		// An orthographic size of 240 shows 480 units from top to bottom, and the camera sits 100
		// units in front of the contents.
		contents.uiCamera.orthographicSize = 240f;
		contents.uiCamera.transform.localPosition = new Vector3(0f, 0f, -100f);
		contents.endArea = contents.gameObject.AddComponent<BoxCollider>();
		// The tutorial UI is moved after its children are made, so they go with it to 20000 units
		// up, away from the map.
		tutorialUI.transform.position = new Vector3(0f, 20000f, 0f);
		// The round's mission, shown on the HUD while it runs.
		MissionManager mission = Child<MissionManager>(null, "MissionManager");
		mission.goMission = Child(gameUI, "Mission", false);
		mission.labelMission = Child<UILabel>(mission.goMission, "Label");
		ItemManager items = Child<ItemManager>(null, "ItemManager");
		items.moveItems = new GameObject[4];
		// Four orb items, Orb1 to Orb4; the pet score, present and random items are single.
		for (int i = 0; i < 4; i++) items.moveItems[i] = MoveItemTemplate(items.gameObject, "Orb" + (i + 1), ItemType.Orb);
		items.goPetScoreItem = MoveItemTemplate(items.gameObject, "PetScoreItem", ItemType.PetScore);
		items.goPresentItem = MoveItemTemplate(items.gameObject, "PresentItem", ItemType.Present);
		items.goRandomItem = MoveItemTemplate(items.gameObject, "RandomItem", ItemType.Random);
		// The seven effect sprites are made inactive under ItemManager.
		foreach (string sprite in new[] { "IncreaseRngSprite", "DashSprite", "DSSprite", "HideSprite", "SkillSprite", "AutoAttackSprite", "MagnetSprite" })
			Child<exSprite>(items.gameObject, sprite, false);

		// Chests wait at the manager, parked above the play area (y 2500 and up is never hit).
		TreasureManager treasures = Child<TreasureManager>(null, "TreasureManager");
		// The manager is moved before the Treasure child is made.
		treasures.transform.position = new Vector3(0f, 3000f, 0f);
		treasures.originalTreasureObject = Child(treasures.gameObject, "Treasure");
		treasures.originalTreasureObject.AddComponent<exSprite>();
		treasures.originalTreasureObject.AddComponent<exSpriteAnimation>();
		treasures.originalTreasureObject.AddComponent<Treasure>();
		RivalManager rivals = Child<RivalManager>(null, "RivalManager");
		rivals.gameUIPanel = gameUI;
		rivals.m_nextRivalDistance = Child<UILabelCustom>(gameUI, "NextRivalDistance", false);
		rivals.attackFlashEffect = Child<UIattackFlashEffect>(gameUI, "RivalFlash", false);
		// Rivals and chests share one thumbnail object, found by path and made in BuildGameScene.
		rivals.originalFriendThumbnail = treasures.originalFriendThumbnail = GameObject.Find("PanelGameUI/FriendThumbnail");
		Child<BlockGroupManager>(null, "BlockGroupManager");
		Child<CharacterManager>(null, "CharacterManager").goGameUIPanel = gameUI;
		BlockGroupSignManager signs = Child<BlockGroupSignManager>(null, "BlockGroupSignManager");
		// Two signs, each with three number sprites, and each sprite with its own new atlas.
		signs.blockGroupSigns = new BlockGroupSign[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject sign = Child(signs.gameObject, "BlockGroupSign" + i);
			foreach (string number in new[] { "StageNumberOne", "StageNumberTen", "StageBlockNumber" })
				Child<exSprite>(sign, number).atlas = new exAtlas();
			signs.blockGroupSigns[i] = sign.AddComponent<BlockGroupSign>();
		}

		// Shadows was made at the root in BuildGameScene; the character and pet shadows start
		// shown, the two helper shadows hidden.
		Shadows shadows = GameObject.Find("Shadows").GetComponent<Shadows>();
		shadows.CharacterShadow = Child<CharacterShadow>(shadows.gameObject, "CharacterShadow");
		shadows.HelperShadow1 = Child<CharacterShadow>(shadows.gameObject, "HelperShadow1", false);
		shadows.HelperShadow2 = Child<CharacterShadow>(shadows.gameObject, "HelperShadow2", false);
		shadows.PetShadow = Child<CharacterShadow>(shadows.gameObject, "PetShadow");
	}

	// An item that flies out of a monster or a pet, kept inactive for ItemManager to copy.
	static GameObject MoveItemTemplate(GameObject parent, string name, ItemType type)
	{
		// The item starts inactive with a Sprite child, and its MoveItem is given the kind passed
		// in.
		GameObject go = Child(parent, name, false);
		Child<exSprite>(go, "Sprite");
		go.AddComponent<MoveItem>().itemType = type;
		return go;
	}
}
