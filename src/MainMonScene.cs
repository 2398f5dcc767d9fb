/*
 * Drives the main monster screen. Start records the first play time, opens an analytics session,
 * builds the active monster slots, subscribes to every dialog's events, hides the dialogs and
 * switches to the main music. Every frame, Update refreshes the player header and monster panel
 * and handles Escape. Tapping a monster opens the evolve dialog when it can evolve and is not at
 * max; otherwise the monster is fed. The screen blocker is shown together with the profile,
 * settings and evolve dialogs.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMonScene : MonoBehaviour {
    public ActiveMonPanel activeMonPanel;
    
    public Text textPlayerName;
    public Text textLevel;
    public Text textExp;
    public ProgressBar barExp;
    public Image imgAvatar;

    public Text textAtk;
    public Text textDef;
    public Text textHp;
    public Text textElement;
    public FloatingText floatingText;
    public GameObject screenBlocker;
    public EvolveDialog evolveDialog;
    public IAPStoreDialog storeDialog;
    public PlayerProfile playerProfile;
    public SettingDialog settingDialog;
    /// <summary>
    /// Slot entries may be null for empty slots; OnMonClick and FeedMon skip those.
    /// </summary>
    Monster[] activeMons;
    /// <summary>
    /// Model objects placed in the slots, one per slot. EvolveMonster and FeedMon use the same
    /// index as activeMons.
    /// </summary>
    GameObject[] monObjs;
    public Transform FeedEffectContainer;
    public GameObject foodIconTemplate;
    public SelectAvatarDialog selectAvatarDialog;
    public ElementChartDialog elementChartDialog;
    public GenericDialog characterEvolveDialog;
    /// <summary>
    /// Scales the experience given per food in FeedMon.
    /// </summary>
    public int foodExpMultiplier = 1;

    void Start() {
        GooglePlayServiceController.Instance.SetFirstTimeDateTime();

        GooglePlayServiceController.Instance.StartSession();

        SetFirstPlayTime();

        SetupActiveMon();

        activeMonPanel.OnClick += OnMonClick;

        ShowScreenBlocker(false);

        ShowEvolveDialog(false);
        this.evolveDialog.OnCloseButtonClick += CloseEvolveDialog;
        this.evolveDialog.OnEvolveMonster += EvolveMonster;

        this.playerProfile.OnClose += ClosePlayerProfile;
        this.playerProfile.OnAvatarClick += OpenAvatarDialog;
        SetPlayerProfileVisible(false);

        this.settingDialog.OnClose += CloseSettingDialog;
        this.settingDialog.OnElementChartClick += ShowElementChartDialog;
        this.settingDialog.OnCharacterEvolveChartClick += ShowCharacterEvolveDialog;
        SetSettingDialogVisible(false);

        this.selectAvatarDialog.OnClose += CloseAvatarDialog;
        this.selectAvatarDialog.OnAvatarChange += InvalidateAvatar;
        // Enabling and then disabling the avatar dialog lets Unity run its Awake and OnEnable, so
        // it is set up while staying hidden.
        this.selectAvatarDialog.gameObject.SetActive(true);
        this.selectAvatarDialog.gameObject.SetActive(false);

        if(elementChartDialog != null) {
            elementChartDialog.OnClose += CloseElementChartDialog;
            elementChartDialog.Show(false);
        }

        if(characterEvolveDialog != null) {
            characterEvolveDialog.OnClose += CloseCharacterEvolveDialog;
            characterEvolveDialog.Show(false);
        }

        this.storeDialog.Show(false);
        InitFeedEffect();
        InitAudio ();
    }

    void InitAudio ()
    {
	    // Music from the store, battle and title channels is stopped, and the main music starts
	    // only if it is not already playing, so returning here does not restart it.
	    if (SoundManager.Instance.IsAudioPlaying (SoundManager.SoundChannel.BackgroundMusicStore)) {
		    SoundManager.Instance.StopAudio (SoundManager.SoundChannel.BackgroundMusicStore);
	    }

	    if (SoundManager.Instance.IsAudioPlaying (SoundManager.SoundChannel.BackgroundMusicBattle)) {
		    SoundManager.Instance.StopAudio (SoundManager.SoundChannel.BackgroundMusicBattle);
	    }

	    if (SoundManager.Instance.IsAudioPlaying (SoundManager.SoundChannel.BackgroundMusicTitle)) {
		    SoundManager.Instance.StopAudio (SoundManager.SoundChannel.BackgroundMusicTitle);
	    }

	    LoadSceneSounds ();

	    if (!SoundManager.Instance.IsAudioPlaying (SoundManager.SoundChannel.BackgroundMusic)) {
		    SoundManager.Instance.PlayMainMusic ();
	    }
    }

    void Update() {
        // InvalidateUI runs every frame, so the header follows any change to UserData without
        // explicit refresh calls.
        InvalidateUI();
        HandleBackButton();
    }

    void ClosePlayerProfile() {
        SetPlayerProfileVisible(false);
    }

    void ShowPlayerProfile() {
        SetPlayerProfileVisible(true);
    }

    void SetPlayerProfileVisible(bool value) {
        this.playerProfile.gameObject.SetActive(value);
        ShowScreenBlocker(value);
    }

    void SetSettingDialogVisible(bool value) {
        this.settingDialog.gameObject.SetActive(value);
        ShowScreenBlocker(value);
    }

    void CloseSettingDialog() {
        SetSettingDialogVisible(false);
    }

    void SetAvatarDialogVisible(bool value) {
        this.selectAvatarDialog.Show(value);
    }

    void OpenAvatarDialog() {
        SetAvatarDialogVisible(true);
        this.playerProfile.gameObject.SetActive(false);
    }

    void CloseAvatarDialog() {
        SetAvatarDialogVisible(false);
        this.playerProfile.gameObject.SetActive(true);
    }

    void InvalidateAvatar() {
        this.playerProfile.InvalidateAvatar();
    }

    void CloseElementChartDialog() {
        elementChartDialog.Show(false);
    }

    void ShowElementChartDialog() {
        elementChartDialog.Show(true);
    }

    void CloseCharacterEvolveDialog() {
        characterEvolveDialog.Show(false);
    }

    void ShowCharacterEvolveDialog() {
        characterEvolveDialog.Show(true);
    }

    void SetupActiveMon() {
        this.activeMons = MonsterManager.Instance.GetActiveMonsters();
        this.monObjs = new GameObject[MonsterManager.ACTIVE_MONSTER_COUNT];
        // Assumes GetActiveMonsters returns at least ACTIVE_MONSTER_COUNT entries.
        for(int i = 0; i < MonsterManager.ACTIVE_MONSTER_COUNT; i++) {
            monObjs[i] = this.activeMonPanel.AddToSlot(this.activeMons[i], i);
        }
    }

    public void ButtonClick_Friend() {
        Debug.Log("ButtonClick_Friend");
    }

    public void ButtonClick_Store() {
        SoundManager.Instance.PlaySideButtonSound();
        storeDialog.Show(true);
    }

    public void ButtonClick_Merchant() {
        Debug.Log("ButtonClick_Merchant");
    }

    public void ButtonClick_Setting() {
	SoundManager.Instance.PlaySideButtonSound();
        SetSettingDialogVisible(true);
    }

    public void ButtonClick_PlayerProfile() {
	SoundManager.Instance.PlaySideButtonSound();
        this.ShowPlayerProfile();
    }

    void InvalidateUI() {
        this.textLevel.text = UserData.Instance.Level.ToString();
        this.textPlayerName.text = UserData.Instance.PlayerName;
        this.textExp.text = UserData.Instance.Exp.ToString();
        // The bar is the fraction of the current level's experience; for example, 30 of 120 gives
        // 0.25.
        this.barExp.Value = (float)UserData.Instance.Exp / (float)UserData.Instance.MaxExp;
        imgAvatar.sprite = Resources.Load<Sprite>(AvatarDatabase.Instance.GetAvatarData(UserData.Instance.AvatarId).imagePath);
        activeMonPanel.InvalidateMons();
    }

    void OnMonClick() {
        if(activeMons[activeMonPanel.currentIndex] == null) {
            return;
        }
        // A monster that can evolve but is already at max gets neither the dialog nor feeding.
        if(activeMons[activeMonPanel.currentIndex].CanEvolve()) {
            if(!activeMons[activeMonPanel.currentIndex].IsEvolveMax()) {
                ShowScreenBlocker(true);
                ShowEvolveDialog(true);
                return;
            }
        } else {
            FeedMon(activeMonPanel.currentIndex);

        }
    }

    void FeedMon(int monIndex) {
        Monster mon = this.activeMons[monIndex];
        GameObject monObj = monObjs[monIndex];
        if(mon != null) {
            // One food is spent whenever the monster exists and food is above 0, even if neither
            // hunger nor experience rises.
            if(UserData.Instance.Food > 0) {
                UserData.Instance.Food -= 1;
                int hunger = GameConfig.instance.hungerPerFood;
                // Hunger rises only while Hunger plus 5% of hungerPerFood stays below MaxHunger.
                // For example, with 20 per food, 99 + 1 is not below 100, so hunger is unchanged.
                if(mon.Hunger + hunger * 0.05f < mon.MaxHunger) {
                    mon.IncreaseHunger(hunger);
                }
                if(mon.Exp < mon.MaxExp) {
                    int exp = GameConfig.instance.expPerFood;
                    // For example, 10 experience per food with a multiplier of 2 gives 20.
                    exp *= foodExpMultiplier;
                    mon.IncreaseExp(exp);
                }
                monObj.GetComponent<MonAnim>().PlayHappy();
                // The monster is saved after both changes, followed by the visual and sound
                // feedback.
                MonsterManager.Instance.CommitMonster(mon);
	            this.PlayFeedFoodEffect();
	            SoundManager.Instance.PlayFeedSound();
            } else {
		        SoundManager.Instance.PlayInsufficientFoodSound ();
                floatingText.ShowText("Insufficient food", new Vector2(244, 40), Color.red, false, 30, 1.5f, 30);
            }
        }
    }

    void ShowScreenBlocker(bool value) {
        this.screenBlocker.SetActive(value);
    }

    void ShowEvolveDialog(bool value) {
        this.evolveDialog.gameObject.SetActive(value);
        if(value) {
            int selectIndex = this.activeMonPanel.currentIndex;
            // The dialog receives the same Monster object held in activeMons, so evolving it
            // changes this slot's entry in place.
            this.evolveDialog.Init(this.activeMons[selectIndex], monObjs[selectIndex]);
        }
    }

    void CloseEvolveDialog() {
        // The dialog has already cleared its own content before raising this event; here only the
        // dialog and blocker are hidden.
        ShowEvolveDialog(false);
        ShowScreenBlocker(false);
    }

    void EvolveMonster() {
        int index = activeMonPanel.currentIndex;
        // activeMons[index] is already the evolved object, so only the slot's model has to be
        // replaced.
        Destroy(monObjs[index]);
        monObjs[index] = activeMonPanel.AddToSlot(this.activeMons[index], index);
    }

    void LoadSceneSounds()
    {
	    SoundManager.Instance.LoadAudioClipByName ("Main BGM");
	    SoundManager.Instance.LoadAudioClipByName ("Feed");
	    SoundManager.Instance.LoadAudioClipByName ("Insufficient Food");
	    SoundManager.Instance.LoadAudioClipByName ("Character Level Up & Evolution");
	    SoundManager.Instance.LoadAudioClipByName ("General Button");
        SoundManager.Instance.LoadAudioClipByName("General Button");
}

    void SetFirstPlayTime() {
        // DateTime.MinValue is treated as "not yet set", so the first play time is written only
        // once.
        if (PlayerPrefsManager.GetFirstPlayTime() == DateTime.MinValue)
        {
            PlayerPrefsManager.SetFirstPlayTime(DateTime.UtcNow);
        }
    }

    void InitFeedEffect() {
        // Detaching the template keeps it out of the container. Activating it means its clones
        // start active.
        this.foodIconTemplate.transform.SetParent(null, false);
        foodIconTemplate.SetActive(true);
    }

    void PlayFeedFoodEffect() {
        GameObject feedEffect = Instantiate(foodIconTemplate);
        feedEffect.transform.SetParent(FeedEffectContainer, false);

        PlayFloatImage(feedEffect);
    }

    void PlayFloatImage(GameObject imgObj, float time = 0.5f, float distance = 100) {
        Vector2 originalPos = Vector2.zero;
        RectTransform trn = imgObj.GetComponent<RectTransform>();
        trn.anchoredPosition = originalPos;
        // The image rises by distance over time seconds from the container origin and is destroyed
        // when the tween completes; by default it moves 100 units in 0.5 s.
        LeanTween.move(trn, originalPos + new Vector2(0, distance), time).setEase(LeanTweenType.easeOutQuad).setOnComplete(()=>{
            Destroy(imgObj);
        });
    }

    public Monster[] GetActiveMons() {
        // Returns the live array, so callers see slot changes made here.
        return activeMons;
    }

    void HandleBackButton() {

        // Escape does nothing until the tutorial reaches Complete.
        if(TutorialManager.TutorialProgress != (int)TutorialState.Complete) {
            return;
        }

        // Each press closes the first open dialog in this order. The chart dialogs come before
        // settings, so closing a chart leaves settings open. Message dialogs are dismissed in a
        // batch, and only when nothing is open does Escape ask to quit.
        if(Input.GetKeyDown(KeyCode.Escape)) {
            if(selectAvatarDialog.gameObject.activeSelf) {
                CloseAvatarDialog();
            } else if(playerProfile.gameObject.activeSelf) {
                ClosePlayerProfile();
            } else if(storeDialog.gameObject.activeSelf) {
                storeDialog.Show(false);
            } else if(elementChartDialog != null && elementChartDialog.gameObject.activeSelf) {
                CloseElementChartDialog();
            }else if(characterEvolveDialog != null && characterEvolveDialog.gameObject.activeSelf) {
                CloseCharacterEvolveDialog();
            } else if(settingDialog.gameObject.activeSelf) {
                CloseSettingDialog();
            } else if(evolveDialog.gameObject.activeSelf) {
                evolveDialog.ButtonClick_Close();
            } else if(MessageDialog.GetInstanceList().Count > 0) {
                // The first message dialog is dismissed repeatedly until the instance list is
                // empty.
                while(MessageDialog.GetInstanceList().Count > 0) {
                    MessageDialog.GetInstanceList()[0].NoButtonClick();
                }
            } else {
                MessageDialog.ShowOption("Are you sure you want to quit game?", QuitGame, null);
            }
        }
    }

    void QuitGame() {
        Application.Quit();
    }
}
