using System;

/// <summary>
/// The player's account: currencies, stamina, level and profile. Every value is read from and
/// written to the save at each use, so nothing here goes stale.
/// </summary>
public class UserData
{
	public static readonly UserData Instance = new UserData ();

	private UserData ()
	{
	}

	/// <summary>
	/// Starts at GameConfig's initialGold.
	/// </summary>
	public int Gold {
		get { return PlayerPrefsManager.GetGold (GameConfig.instance.initialGold); }
		set { PlayerPrefsManager.SetGold (value); }
	}

	/// <summary>
	/// Starts at GameConfig's initialDiamond.
	/// </summary>
	public int Diamond {
		get { return PlayerPrefsManager.GetDiamond (GameConfig.instance.initialDiamond); }
		set { PlayerPrefsManager.SetDiamond (value); }
	}

	/// <summary>
	/// Starts at GameConfig's initialFood.
	/// </summary>
	public int Food {
		get { return PlayerPrefsManager.GetFood (GameConfig.instance.initialFood); }
		set { PlayerPrefsManager.SetFood (value); }
	}

	/// <summary>
	/// Full (MaxStamina) at start. Below MaxStamina it regains staminaRegenValue for every
	/// staminaRegenTime seconds of real time since it dropped below or last regained, stopping at
	/// MaxStamina; e.g. 3 of 10, value 1 and time 300 give 5 after 10 minutes. A value set is
	/// stored as given, even above MaxStamina.
	/// </summary>
	public int Stamina {
		get {
			int maxStamina = MaxStamina;
			int stamina = PlayerPrefsManager.GetStamina (maxStamina);
			int regenTime = GameConfig.instance.staminaRegenTime;
			int regenValue = GameConfig.instance.staminaRegenValue;

			if (stamina < maxStamina && regenTime > 0 && regenValue > 0) {
				DateTime now = DateTime.UtcNow;
				DateTime lastRegenTime = PlayerPrefsManager.GetStaminaRegenTime ();
				// A clock that was never started (or lies in the future) starts now.
				if (lastRegenTime == DateTime.MinValue || lastRegenTime > now) {
					PlayerPrefsManager.SetStaminaRegenTime (now);
				} else {
					long regenCount = (long)((now - lastRegenTime).TotalSeconds / regenTime);
					if (regenCount > 0) {
						stamina = (int)Math.Min ((long)maxStamina, stamina + regenCount * regenValue);
						PlayerPrefsManager.SetStamina (stamina);
						// The part of an interval already waited counts toward the next regain.
						PlayerPrefsManager.SetStaminaRegenTime (lastRegenTime.AddSeconds ((double)regenCount * regenTime));
					}
				}
			}
			return stamina;
		}
		set {
			// Dropping from full (or above) starts the regain clock; while below it keeps running.
			if (Stamina >= MaxStamina && value < MaxStamina) {
				PlayerPrefsManager.SetStaminaRegenTime (DateTime.UtcNow);
			}
			PlayerPrefsManager.SetStamina (value);
		}
	}

	/// <summary>
	/// The stamina cap of the current level.
	/// </summary>
	public int MaxStamina {
		get { return LevelManager.GetPlayerMaxStamina (Level); }
	}

	/// <summary>
	/// Exp within the current level. Setting it to MaxExp or more raises the level and carries the
	/// rest, as often as it reaches the next cap; e.g. 110 of 100 gives level + 1 with 10.
	/// </summary>
	public int Exp {
		get { return PlayerPrefsManager.GetExp (0); }
		set {
			int exp = value;
			int level = Level;
			int maxExp = LevelManager.GetPlayerMaxExp (level);
			while (maxExp > 0 && exp >= maxExp) {
				exp -= maxExp;
				level++;
				maxExp = LevelManager.GetPlayerMaxExp (level);
			}
			Level = level;
			PlayerPrefsManager.SetExp (exp);
		}
	}

	/// <summary>
	/// 1 at start.
	/// </summary>
	public int Level {
		get { return PlayerPrefsManager.GetLevel (1); }
		set { PlayerPrefsManager.SetLevel (value); }
	}

	/// <summary>
	/// The exp that completes the current level.
	/// </summary>
	public int MaxExp {
		get { return LevelManager.GetPlayerMaxExp (Level); }
	}

	/// <summary>
	/// Empty until the player enters a name.
	/// </summary>
	public string PlayerName {
		get { return PlayerPrefsManager.GetPlayerName (string.Empty); }
		set { PlayerPrefsManager.SetPlayerName (value); }
	}

	/// <summary>
	/// Male until chosen.
	/// </summary>
	public Gender PlayerGender {
		get { return PlayerPrefsManager.GetPlayerGender (Gender.Male); }
		set { PlayerPrefsManager.SetPlayerGender (value); }
	}

	/// <summary>
	/// GameConfig's avatarId until the player picks one.
	/// </summary>
	public string AvatarId {
		get { return PlayerPrefsManager.GetAvatarId (GameConfig.instance.avatarId); }
		set { PlayerPrefsManager.SetAvatarId (value); }
	}

	/// <summary>
	/// Taps made in battles, in total.
	/// </summary>
	public int TapCount {
		get { return PlayerPrefsManager.GetTapCount (0); }
		set { PlayerPrefsManager.SetTapCount (value); }
	}
}
