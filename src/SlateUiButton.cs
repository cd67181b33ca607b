/*
 * Drives one menu row whose behaviour is chosen by its Type value. Start runs exactly one
 * Configure method per type, which sets labels, child toggles, the slider and extentionRange from
 * stored player prefs. Clicks, hovers and toggle or slider changes then go through Click,
 * Hover/Unhover, ToggleClicked, SetToggles and SliderValueChanged, which update the shown text,
 * call the parent panel and global controllers, or load scenes. Edited values wait in
 * lastValueSlider, lastValueToggle and toggleMultiValues until SaveSetting writes them, except
 * photomode keys and fullscreen mode, which are written at once. A LevelSelect row sets
 * LevelData.selectedLevelBuildIndex, and a later SetSkill or RegularBeginSecretLevel click loads
 * that level.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class SlateUiButton : MonoBehaviour
{
	public Transform prefabEnterNewMenu;
	public Slider settingSlider;
	public SlateUiPanel parentPanel;
	public Text buttonText;
	public Text settingText;
	public Type buttonType;
	public Image iconDisplay;
	public SpecialUtility buttonSpecialUtility;
	/// <summary>
	/// PlayerPrefs key read at configure time and written by SaveSetting for Slider and
	/// ToggleSingle rows. RebindPcControl rows use it for the key binding, and photomode rows are
	/// recognised by the "photomode_" substring.
	/// </summary>
	public string playerPrefRefInt;
	public string settingDescription;
	public string[] toggleSelections;
	/// <summary>
	/// One PlayerPrefs key per entry of toggleSelections for ToggleMulti rows. It must be at least
	/// as long as toggleSelections, because ConfigureToggleMulti indexes it in step.
	/// </summary>
	public string[] toggleMultiPlayerPrefRefInt;
	public Sprite setIcon;
	[HideInInspector]
	public int[] toggleMultiValues;
	public SlateUiToggleButton[] toggleButtons;
	public string attachedLevelName;
	public int setProfileIndex;
	public int setSkill;
	public int specialUtilityValue;
	public SlateUiToggleButton toggleSecretButton;
	public bool isActive = true;
	[HideInInspector]
	public float extentionRange;
	public int settingSliderLow = 1;
	public int settingSliderHigh = 10;
	[HideInInspector]
	public int lastValueToggle;
	public Text rebindPrompt;
	public Color overrideColor;
	public bool doOverrideColor;
	public Font overrideFont;
	/// <summary>
	/// True while a rebind row waits for a key; Update polls only while it is set, and Unhover
	/// clears it, which cancels a pending rebind.
	/// </summary>
	private bool rebindingControl;
	private float sliderSoundCooldown;
	[HideInInspector]
	public int buttonIndexInParent = -1;
	[HideInInspector]
	public int lastValueSlider;
	public enum Type
	{
		Regular,
		Slider,
		ToggleSingle,
		ToggleMulti,
		RegularApplySettings,
		RegularReturn,
		RegularEnterSubmenu,
		LevelSelect,
		SetProfile,
		SetSkill,
		LevelSelectResume,
		RegularExitGame,
		RegularBeginSecretLevel,
		RegularSpecialUtility,
		RebindPcControl,
		RegularIcon
	}
	public enum SpecialUtility
	{
		None,
		UnpauseGame,
		ResumeLastCheckpoint,
		ReturnToMainMenu,
		SettingsSetResolution,
		SettingsSetFullscreenMode,
		TrashPlayerPrefs,
		SocialLinkSelmenoTwitter,
		SocialLinkSelmenoDiscord,
		SocialLinkTurboTwitter,
		SocialLinkTurboDiscord,
		SocialLinkWishlist,
		PhotomodeCyclePose1,
		PhotomodeCyclePose2,
		PhotomodeCyclePose3,
		PhotomodeCyclePose4,
		PhotomodeCyclePose5,
		PhotomodeCyclePose6,
		PhotomodeCyclePose7,
		PhotomodeFrameSkip,
		PhotomodeToggleBug,
		PhotomodeCycleLightrig,
		PhotomodeToggleMuzzleFlash,
		RestartLevel,
		PaxBegin,
		PaxLevelSelect
	}
	/// <summary>
	/// Loads each option's stored state, lights the toggles already on, shows one toggle child per
	/// selection and hides the rest. With 3 selections the range ends at -1900 + 3 × 280 = -1060.
	/// </summary>
	private void ConfigureToggleMulti()
	{
		toggleMultiValues = new int[toggleSelections.Length];
		for (int i = 0; i < toggleMultiValues.Length; i++)
		{
			// Any stored value above zero counts as on; SetToggles later normalises it to 0 or 1.
			toggleMultiValues[i] = GameSettings.main.GetPlayerPref(toggleMultiPlayerPrefRefInt[i]);
			if (toggleMultiValues[i] > 0)
			{
				toggleButtons[i].SetToggle(setTo: true);
			}
		}
		extentionRange = -1900f;
		for (int j = 0; j < toggleButtons.Length; j++)
		{
			// Extra toggle children beyond the number of selections are hidden and add nothing to
			// the range.
			if (j > toggleSelections.Length - 1)
			{
				toggleButtons[j].gameObject.SetActive(value: false);
				continue;
			}
			extentionRange += 280f;
			toggleButtons[j].gameObject.SetActive(value: true);
			toggleButtons[j].Configure(toggleSelections[j]);
		}
		// Writes the comma-joined labels of the enabled options into settingText.
		SetToggleMultiSettingText();
	}
	private void ConfigureRebindPcControl()
	{
		extentionRange = -1400f;
		// Shows the current binding in lower case; Update calls this again after a new key is
		// stored.
		string bindAsString = GameSettings.main.GetBindAsString(playerPrefRefInt);
		settingText.text = bindAsString.ToLower();
	}
	private void ConfigureToggleSingle()
	{
		// Same layout as ToggleMulti, but only one option is marked: the stored pref picks the
		// index passed to SetToggles.
		extentionRange = -1900f;
		for (int i = 0; i < toggleButtons.Length; i++)
		{
			if (i > toggleSelections.Length - 1)
			{
				toggleButtons[i].gameObject.SetActive(value: false);
				continue;
			}
			extentionRange += 280f;
			toggleButtons[i].gameObject.SetActive(value: true);
			toggleButtons[i].Configure(toggleSelections[i]);
		}
		lastValueToggle = GameSettings.main.GetPlayerPref(playerPrefRefInt);
		SetToggles(lastValueToggle);
	}
	private void ConfigureSlider()
	{
		extentionRange = -1088f;
		settingSlider.gameObject.SetActive(value: true);
		lastValueSlider = GameSettings.main.GetPlayerPref(playerPrefRefInt);
		// Max is set before value because Slider clamps value to its range, so a stored value
		// above the old max would otherwise be cut.
		settingSlider.maxValue = settingSliderHigh;
		settingSlider.value = lastValueSlider;
		settingText.text = Mathf.RoundToInt(settingSlider.value).ToString();
	}
	private void ConfigureRegular()
	{
		extentionRange = -2048f;
		// ConfigureRegular also serves rows with no setting text, so settingText is checked before
		// use.
		if (settingText)
		{
			settingText.enabled = false;
		}
		// When a CassetteController exists, Click reloads the whole scene for this utility rather
		// than a checkpoint, so the label reads "restart level".
		if (buttonSpecialUtility == SpecialUtility.ResumeLastCheckpoint && CassetteController.main != null)
		{
			buttonText.text = "restart level";
		}
	}
	private void ConfigureRegularIcon()
	{
		extentionRange = -2048f;
		GetComponent<SlateUiAnimButton>().doModifyColor = false;
		// The button's own image is made fully transparent and colour animation is turned off, so
		// only the icon shows; it starts at 25% alpha, and Hover raises it to full.
		GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
		if (doOverrideColor)
		{
			buttonText.color = overrideColor;
		}
		iconDisplay.enabled = true;
		iconDisplay.sprite = setIcon;
		settingText.enabled = false;
		buttonText.enabled = false;
		iconDisplay.color = new Color(1f, 1f, 1f, 0.25f);
	}
	private void ConfigureLevelSelect()
	{
		// The PostProfile menu starts from a much lower range; either way, each visible toggle
		// adds 280 below.
		if (parentPanel.menuType != SlateUiPanel.MenuType.PostProfile)
		{
			extentionRange = -1900f;
		}
		else
		{
			extentionRange = -4048f;
		}
		// A level counts as unlocked if it is the first in its list or the previous level's par
		// time is not -1. Example: the row at index 2 checks the par time stored at index 1 for
		// the same episode.
		bool levelUnlocked = buttonIndexInParent == 0 || UserPersistentData.upd.Collectable_GetPartime(LevelData.GetEpisodeIndexFromName(attachedLevelName), buttonIndexInParent - 1) != -1;
		if (MainMenuController.main.allLevelsUnlocked)
		{
			levelUnlocked = true;
		}
		// The secret option needs all three tapes (0, 1 and 2) collected for this level; the
		// unlock-all flag overrides both checks.
		bool secretUnlocked = UserPersistentData.upd.Collectable_GetTapeCollected(0, LevelData.GetEpisodeIndexFromName(attachedLevelName), buttonIndexInParent) && UserPersistentData.upd.Collectable_GetTapeCollected(1, LevelData.GetEpisodeIndexFromName(attachedLevelName), buttonIndexInParent) && UserPersistentData.upd.Collectable_GetTapeCollected(2, LevelData.GetEpisodeIndexFromName(attachedLevelName), buttonIndexInParent);
		if (MainMenuController.main.allLevelsUnlocked)
		{
			secretUnlocked = true;
		}
		// A locked row is labelled "NULL", moved 10000 units to the left and left unconfigured,
		// because the method returns early.
		if (!levelUnlocked)
		{
			buttonText.text = "NULL";
			base.transform.localPosition += new Vector3(-10000f, 0f, 0f);
			return;
		}
		// With the secret unlocked, the secret toggle and toggleButtons[1] carry "secret" and
		// "begin", and toggleButtons[0] is hidden. Outside PostProfile the range ends at -1900 + 3
		// × 280 = -1060; without the secret it ends at -1620.
		if (secretUnlocked)
		{
			extentionRange += 280f;
			toggleSecretButton.gameObject.SetActive(value: true);
			toggleSecretButton.Configure("secret");
			toggleSecretButton.type = SlateUiToggleButton.ToggleButtonType.LevelSelectBeginSecret;
			toggleButtons[0].gameObject.SetActive(value: false);
			extentionRange += 280f;
			toggleButtons[1].gameObject.SetActive(value: true);
			toggleButtons[1].Configure("begin");
			toggleButtons[1].type = SlateUiToggleButton.ToggleButtonType.LevelSelectBegin;
		}
		else
		{
			toggleButtons[0].Configure("begin");
			toggleButtons[0].gameObject.SetActive(value: true);
			toggleButtons[0].type = SlateUiToggleButton.ToggleButtonType.LevelSelectBegin;
			toggleSecretButton.gameObject.SetActive(value: false);
		}
		extentionRange += 280f;
		if (settingText)
		{
			settingText.enabled = false;
		}
		int levelIndexFromName = LevelData.GetLevelIndexFromName(attachedLevelName);
		buttonText.text = (buttonIndexInParent + 1) + ". " + LevelData.GetLevelNiceNameFromIndex(levelIndexFromName);
		// In PostProfile the label is replaced with "new game", and Hover uses that text to skip
		// the level hint.
		if (parentPanel.menuType == SlateUiPanel.MenuType.PostProfile)
		{
			buttonText.text = "new game";
		}
	}
	private void ConfigureSkill()
	{
		extentionRange = -2048f;
		if (settingText)
		{
			settingText.enabled = false;
		}
		// The label is numbered from one, and the name comes from GameSkill.skillName at this
		// row's index.
		buttonText.text = (buttonIndexInParent + 1) + ". " + GameSkill.skillName[buttonIndexInParent];
	}
	private void Start()
	{
		// The override font is applied only to the five SocialLink utilities, and it happens
		// before the type-specific configuration.
		if (overrideFont != null && (buttonSpecialUtility == SpecialUtility.SocialLinkSelmenoDiscord || buttonSpecialUtility == SpecialUtility.SocialLinkSelmenoTwitter || buttonSpecialUtility == SpecialUtility.SocialLinkTurboDiscord || buttonSpecialUtility == SpecialUtility.SocialLinkTurboTwitter || buttonSpecialUtility == SpecialUtility.SocialLinkWishlist))
		{
			buttonText.font = overrideFont;
		}
		if (buttonType == Type.RegularIcon)
		{
			ConfigureRegularIcon();
		}
		// Each of the sixteen Type values reaches exactly one Configure method through these
		// checks; RegularIcon is not in this list.
		if (buttonType == Type.Regular || buttonType == Type.RegularSpecialUtility || buttonType == Type.RegularBeginSecretLevel || buttonType == Type.RegularReturn || buttonType == Type.RegularApplySettings || buttonType == Type.RegularEnterSubmenu || buttonType == Type.SetProfile || buttonType == Type.LevelSelectResume || buttonType == Type.RegularExitGame)
		{
			ConfigureRegular();
		}
		if (buttonType == Type.SetSkill)
		{
			ConfigureSkill();
		}
		if (buttonType == Type.ToggleMulti)
		{
			ConfigureToggleMulti();
		}
		if (buttonType == Type.ToggleSingle)
		{
			ConfigureToggleSingle();
		}
		if (buttonType == Type.RebindPcControl)
		{
			ConfigureRebindPcControl();
		}
		if (buttonType == Type.Slider)
		{
			ConfigureSlider();
		}
		if (buttonType == Type.LevelSelect)
		{
			ConfigureLevelSelect();
		}
	}
	/// <summary>
	/// Selecting an index on a toggle row. Only the fullscreen utility writes its pref at once, and
	/// it reads lastValueToggle, which SetToggles has just updated; other rows wait for
	/// SaveSetting.
	/// </summary>
	public void ToggleClicked(int index)
	{
		parentPanel.PlayClickSound();
		SetToggles(index);
		if (buttonSpecialUtility == SpecialUtility.SettingsSetFullscreenMode)
		{
			PlayerPrefs.SetInt(playerPrefRefInt, lastValueToggle);
			Debug.Log(lastValueToggle);
			GameSettings.main.SetFullscreenMode();
			PlayerPrefs.Save();
		}
	}
	private void SetToggles(int index)
	{
		// ToggleSingle marks only the matching child and copies its label into settingText. An
		// index outside the children still sets lastValueToggle but leaves every toggle off and
		// the text unchanged.
		if (buttonType == Type.ToggleSingle)
		{
			lastValueToggle = index;
			for (int i = 0; i < toggleButtons.Length; i++)
			{
				if (i == index)
				{
					toggleButtons[i].SetToggle(setTo: true);
					settingText.text = toggleButtons[i].textDisplay.text;
				}
				else
				{
					toggleButtons[i].SetToggle(setTo: false);
				}
			}
		}
		if (buttonType == Type.ToggleMulti)
		{
			toggleButtons[index].Toggle();
			// Flips the stored state to 0 or 1; a stored 3, for example, becomes 0.
			toggleMultiValues[index] = ((toggleMultiValues[index] > 0) ? 0 : 1);
			SetToggleMultiSettingText();
		}
	}
	/// <summary>
	/// Builds the summary text: with values [1, 0, 1] and labels a, b, c it gives "a, c", and with
	/// nothing on it gives "none".
	/// </summary>
	private void SetToggleMultiSettingText()
	{
		string selectionText = "none";
		for (int i = 0; i < toggleMultiValues.Length; i++)
		{
			if (toggleMultiValues[i] > 0 && selectionText == "none")
			{
				selectionText = toggleButtons[i].textDisplay.text;
			}
			else if (toggleMultiValues[i] > 0 && selectionText != "none")
			{
				selectionText = selectionText + ", " + toggleButtons[i].textDisplay.text;
			}
		}
		settingText.text = selectionText;
	}
	private void OnEnable()
	{
		// Each time the row is enabled its hover state, hints, rebind prompt and pending rebind
		// are reset.
		Unhover();
	}
	public void Revert()
	{
		Unhover();
		GetComponent<SlateUiAnimButton>().Unhover();
	}
	public void MultiClick1()
	{
		// Unlike Click, this path skips the secret-button check before storing the level index and
		// entering the next menu.
		if (buttonType == Type.LevelSelect)
		{
			LevelData.selectedLevelBuildIndex = LevelData.GetLevelIndexFromName(attachedLevelName);
			parentPanel.EnterNewMenu(prefabEnterNewMenu);
		}
	}
	public void MultiClick2()
	{
	}
	/// <summary>
	/// Ends the current music chunk and restores the player's time scale override, then yields one
	/// frame, so the checkpoint load and unpause run on the following frame.
	/// </summary>
	private IEnumerator TimedReloadCheckpoint()
	{
		if (JukeboxChunk.lastChunk != null)
		{
			JukeboxChunk.lastChunk.EndChunk();
		}
		Time.timeScale = PlayerController.main.timescaleOverride;
		yield return null;
		CheckpointController.main.LoadLastCheckpoint();
		PlayerController.main.Unpause();
	}
	public void Click()
	{
		if (!isActive)
		{
			return;
		}
		// Without a parent panel nothing happens, not even the click sound.
		if (!parentPanel)
		{
			return;
		}
		parentPanel.PlayClickSound();
		// Special utilities run only for RegularSpecialUtility and RegularIcon rows; the type
		// checks below are independent ifs, but each row has one type.
		if (buttonType == Type.RegularSpecialUtility || buttonType == Type.RegularIcon)
		{
			switch (buttonSpecialUtility)
			{
			case SpecialUtility.PaxBegin:
				if (PaxController.main)
				{
					PaxController.main.ResetCountdown();
				}
				LoadingScreenManager.main.LoadScene(5, "syn", "Syn", true);
				break;
			case SpecialUtility.PaxLevelSelect:
				LoadingScreenManager.main.LoadScene(20, "null", "level selector", true);
				break;
			case SpecialUtility.PhotomodeToggleMuzzleFlash:
				PhotomodeController.main.ToggleMuzzleFlash();
				break;
			case SpecialUtility.PhotomodeCycleLightrig:
				PhotomodeController.main.CycleLightrig();
				break;
			case SpecialUtility.PhotomodeToggleBug:
				PhotomodeController.main.ToggleLogoBug();
				break;
			case SpecialUtility.PhotomodeFrameSkip:
				PhotomodeController.main.SkipForwardOneFrame();
				break;
			case SpecialUtility.PhotomodeCyclePose1:
				PhotomodeController.main.CyclePose(0);
				break;
			case SpecialUtility.PhotomodeCyclePose2:
				PhotomodeController.main.CyclePose(1);
				break;
			case SpecialUtility.PhotomodeCyclePose3:
				PhotomodeController.main.CyclePose(2);
				break;
			case SpecialUtility.PhotomodeCyclePose4:
				PhotomodeController.main.CyclePose(3);
				break;
			case SpecialUtility.PhotomodeCyclePose5:
				PhotomodeController.main.CyclePose(4);
				break;
			case SpecialUtility.PhotomodeCyclePose6:
				PhotomodeController.main.CyclePose(5);
				break;
			case SpecialUtility.PhotomodeCyclePose7:
				PhotomodeController.main.CyclePose(6);
				break;
			case SpecialUtility.SocialLinkSelmenoTwitter:
				// The social and store links open external pages with Application.OpenURL.
				Application.OpenURL("https://twitter.com/" + "example_publisher");
				break;
			case SpecialUtility.SocialLinkSelmenoDiscord:
				Application.OpenURL("https://discord.com/" + "invite/" + "PUBLISHER_INVITE_CODE");
				break;
			case SpecialUtility.SocialLinkTurboDiscord:
				Application.OpenURL("https://discord.com/" + "invite/" + "GAME_INVITE_CODE");
				break;
			case SpecialUtility.SocialLinkTurboTwitter:
				Application.OpenURL("https://twitter.com/" + "example_game");
				break;
			case SpecialUtility.SocialLinkWishlist:
				Application.OpenURL("https://store.steampowered.com/" + "app/" + "STEAM_APP_ID" + "/" + "Turbo_Overkill" + "/");
				break;
			case SpecialUtility.TrashPlayerPrefs:
				// Clears every stored pref, calls Return on the parent's own parent panel, then
				// notifies GameSettings.
				PlayerPrefs.DeleteAll();
				parentPanel.parentPanel.Return();
				GameSettings.main.SettingHasApplied();
				break;
			case SpecialUtility.UnpauseGame:
				UiController.main.ResumeGame();
				PlayerController.main.Unpause();
				break;
			case SpecialUtility.ResumeLastCheckpoint:
				// With no CassetteController, the checkpoint is reloaded in place by the
				// coroutine; otherwise the last scene is reloaded.
				if (CassetteController.main == null)
				{
					StartCoroutine(TimedReloadCheckpoint());
				}
				else
				{
					LoadingScreenManager.main.ReloadLastScene();
				}
				break;
			case SpecialUtility.RestartLevel:
				if (JukeboxChunk.lastChunk != null)
				{
					JukeboxChunk.lastChunk.EndChunk();
				}
				// Both the in-memory checkpoints and the saved checkpoint are cleared before the
				// scene reloads.
				CheckpointController.main.ClearCheckpoints();
				UserPersistentData.upd.ClearCheckpointSave();
				LoadingScreenManager.main.ReloadLastScene();
				break;
			case SpecialUtility.ReturnToMainMenu:
				if (PaxController.main)
				{
					PaxController.main.StopCountdown();
				}
				if (JukeboxChunk.lastChunk != null)
				{
					JukeboxChunk.lastChunk.EndChunk();
				}
				// Time.timeScale is global in Unity and persists across scene loads, so it is
				// reset to 1 before the menu loads.
				Time.timeScale = 1f;
				LoadingScreenManager.main.LoadScene(1, "null", "Main Menu", false);
				break;
			case SpecialUtility.SettingsSetResolution:
				// The resolution choice is this row's specialUtilityValue, stored under a fixed
				// key before GameSettings applies it.
				PlayerPrefs.SetInt("display_resolution", specialUtilityValue);
				PlayerPrefs.Save();
				GameSettings.main.SetResolution();
				break;
			}
		}
		if (buttonType == Type.RebindPcControl)
		{
			// Arms rebinding; Update then stores the next key pressed.
			rebindPrompt.text = "waiting for input";
			rebindingControl = true;
		}
		if (buttonType == Type.LevelSelectResume)
		{
			// Resumes from the last level name saved in the user data.
			int levelNumber = LevelData.GetLevelNumber(UserPersistentData.upd.upd_core.upd_lastLevelName);
			LoadingScreenManager.main.LoadScene(levelNumber, UserPersistentData.upd.upd_core.upd_lastLevelName, LevelData.GetLevelNiceNameFromIndex(levelNumber), false);
		}
		if (buttonType == Type.RegularApplySettings)
		{
			parentPanel.ApplySettings();
		}
		if (buttonType == Type.RegularEnterSubmenu)
		{
			parentPanel.EnterNewMenu(prefabEnterNewMenu);
		}
		if (buttonType == Type.RegularReturn)
		{
			parentPanel.Return();
		}
		if (buttonType == Type.RegularExitGame)
		{
			Application.Quit();
		}
		if (buttonType == Type.SetProfile)
		{
			UserPersistentData.upd.SetProfile(setProfileIndex);
			parentPanel.EnterNewMenu(prefabEnterNewMenu);
		}
		// When the secret option is shown, clicking the row itself does nothing.
		if (buttonType == Type.LevelSelect && !toggleSecretButton.gameObject.activeSelf)
		{
			LevelData.selectedLevelBuildIndex = LevelData.GetLevelIndexFromName(attachedLevelName);
			parentPanel.EnterNewMenu(prefabEnterNewMenu);
		}
		if (buttonType == Type.SetSkill)
		{
			UserPersistentData.upd.SetSkill(setSkill);
			UserPersistentData.upd.ClearCheckpointSave();
			// Loads the level chosen earlier by a LevelSelect click, after storing the skill and
			// discarding any checkpoint save, so the level starts fresh.
			int levelNumber = LevelData.GetLevelNumber(LevelData.GetLevelNameFromIndex(LevelData.selectedLevelBuildIndex));
			LoadingScreenManager.main.LoadScene(levelNumber, LevelData.GetLevelNameFromIndex(LevelData.selectedLevelBuildIndex), LevelData.GetLevelNiceNameFromIndex(levelNumber), false);
		}
		if (buttonType == Type.RegularBeginSecretLevel)
		{
			// The secret level always uses skill 1, and selectedLevelBuildIndex is passed straight
			// in as the scene number.
			UserPersistentData.upd.SetSkill(1);
			LoadingScreenManager.main.LoadScene(LevelData.selectedLevelBuildIndex, "null", "secret level", false);
		}
	}
	public void Hover()
	{
		if (!isActive)
		{
			return;
		}
		if (buttonType == Type.SetSkill)
		{
			// Shows the parent's hint object at this row's index; Unhover hides the same one.
			parentPanel.skillHints[buttonIndexInParent].SetActive(value: true);
		}
		if (buttonType == Type.RegularIcon)
		{
			buttonText.enabled = true;
		}
		if (iconDisplay)
		{
			iconDisplay.color = new Color(1f, 1f, 1f, 1f);
		}
		if (parentPanel)
		{
			parentPanel.PlayHoverSound();
		}
		// Level rows show the level hint panel unless labelled "new game". Rebind rows show their
		// prompt, and all other rows show settingDescription as hint text.
		if (buttonType == Type.LevelSelect && parentPanel && buttonText.text != "new game")
		{
			parentPanel.SetLevelHintPanel(attachedLevelName);
		}
		else if (buttonType == Type.RebindPcControl && parentPanel)
		{
			rebindPrompt.text = "click to rebind";
			rebindPrompt.enabled = true;
		}
		else if (parentPanel)
		{
			parentPanel.SetHintText(settingDescription);
		}
	}
	public void Unhover()
	{
		// Clearing the flag here means that moving off a rebind row cancels a pending rebind.
		rebindingControl = false;
		if (buttonType == Type.SetSkill)
		{
			parentPanel.skillHints[buttonIndexInParent].SetActive(value: false);
		}
		if (buttonType == Type.RegularIcon)
		{
			buttonText.enabled = false;
		}
		if (iconDisplay)
		{
			iconDisplay.color = new Color(1f, 1f, 1f, 0.25f);
		}
		if (rebindPrompt)
		{
			rebindPrompt.enabled = false;
		}
		if (parentPanel)
		{
			parentPanel.SetHintText("");
			parentPanel.SetLevelHintPanel("");
		}
	}
	/// <summary>
	/// Overload without an index. It persists and applies the setting at once only for photomode
	/// keys.
	/// </summary>
	public void ToggleClicked()
	{
		if (playerPrefRefInt.Contains("photomode_"))
		{
			SaveSetting();
			PhotomodeController.main.UpdateSettings();
		}
	}
	public void SliderValueChanged()
	{
		// The slider value is rounded to an int before it is shown and stored.
		lastValueSlider = Mathf.RoundToInt(settingSlider.value);
		sliderSoundCooldown = 0.06f;
		if (parentPanel)
		{
			parentPanel.PlayScrollSound();
		}
		settingText.text = Mathf.RoundToInt(settingSlider.value).ToString();
		if (playerPrefRefInt.Contains("photomode_"))
		{
			SaveSetting();
			PhotomodeController.main.UpdateSettings();
		}
	}
	private void Update()
	{
		// Runs only while a rebind row is waiting for a key.
		if (buttonType != Type.RebindPcControl || !rebindingControl)
		{
			return;
		}
		KeyCode[] keyCodes = (KeyCode[])global::System.Enum.GetValues(typeof(KeyCode));
		// Every KeyCode is polled, and there is no break: if several keys go down in the same
		// frame, each one is written in turn, and the last in enum order is the one kept.
		foreach (KeyCode keyCode in keyCodes)
		{
			if (Input.GetKeyDown(keyCode))
			{
				Debug.Log("Rebinding to " + (int)keyCode);
				// The binding is stored as the KeyCode's integer value. All prefs are then
				// reloaded, and the label is refreshed through ConfigureRebindPcControl.
				PlayerPrefs.SetInt(playerPrefRefInt, (int)keyCode);
				PlayerPrefs.Save();
				GameSettings.main.ReloadAllPrefs();
				rebindingControl = false;
				rebindPrompt.text = "click to rebind";
				ConfigureRebindPcControl();
			}
		}
	}
	private void FixedUpdate()
	{
		if (!isActive || parentPanel == null)
		{
			return;
		}
		// Unscaled time keeps the cooldown counting down while the game is paused at time scale 0.
		sliderSoundCooldown -= Time.unscaledDeltaTime;
		// Rows left at -2048 (regular, icon and skill rows) and level rows are skipped. Any other
		// row shows its setting text only while the parent panel reports it is active.
		if (extentionRange != -2048f && buttonType != Type.LevelSelect)
		{
			if (parentPanel.PanelActive())
			{
				settingText.enabled = true;
			}
			else
			{
				settingText.enabled = false;
			}
		}
	}
	/// <summary>
	/// Writes the pending values for Slider, ToggleSingle and ToggleMulti rows. Other types write
	/// nothing but still call PlayerPrefs.Save.
	/// </summary>
	public void SaveSetting()
	{
		if (!isActive)
		{
			return;
		}
		// A slider or single toggle with no key, or a multi toggle with no keys, is not saved.
		if (string.IsNullOrEmpty(playerPrefRefInt) && (buttonType == Type.Slider || buttonType == Type.ToggleSingle))
		{
			return;
		}
		if (toggleMultiPlayerPrefRefInt.Length == 0 && buttonType == Type.ToggleMulti)
		{
			return;
		}
		switch (buttonType)
		{
		case Type.Slider:
			PlayerPrefs.SetInt(playerPrefRefInt, lastValueSlider);
			break;
		case Type.ToggleSingle:
			Debug.Log("Setting value: " + playerPrefRefInt + " to " + lastValueToggle);
			PlayerPrefs.SetInt(playerPrefRefInt, lastValueToggle);
			break;
		case Type.ToggleMulti:
			{
				// One pref is written per option, under the matching key in
				// toggleMultiPlayerPrefRefInt.
				for (int i = 0; i < toggleMultiValues.Length; i++)
				{
					PlayerPrefs.SetInt(toggleMultiPlayerPrefRefInt[i], toggleMultiValues[i]);
				}
				break;
			}
		}
		PlayerPrefs.Save();
	}
}
