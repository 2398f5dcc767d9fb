/*
 * Bottom navigation bar for the tutorial scenes. Each button plays the shared main button sound
 * and then loads a scene by name. Most buttons lead to the tutorial versions of the monster, world
 * map, gachapon and home screens; the item button loads the regular item inventory scene.
 */
using UnityEngine;

public class BottomPanelTutorial : MonoBehaviour {

	void Start () 
	{
		LoadSceneSounds();

		if(!SoundManager.Instance.IsAudioPlaying(SoundManager.SoundChannel.ButtonClick))
		{
			SoundManager.Instance.StopAudio(SoundManager.SoundChannel.ButtonClick);
		}
	}

	public void ButtonClick_Character () 
	{
		SoundManager.Instance.PlayMainButtonSound();
		Application.LoadLevel("MonsterInventoryTutorial");
	}

	public void ButtonClick_Item () 
	{
		SoundManager.Instance.PlayMainButtonSound();
		Application.LoadLevel("ItemInventory");
	}

	public void ButtonClick_WorldMap () 
	{
		SoundManager.Instance.PlayMainButtonSound();
		Application.LoadLevel("WorldMapTutorial");
	}

	public void ButtonClick_Gachapon () 
	{
		SoundManager.Instance.PlayMainButtonSound();
		Application.LoadLevel("GachaponTutorial");
	}

	public void ButtonClick_Home () 
	{
		SoundManager.Instance.PlayMainButtonSound();
		Application.LoadLevel("MainMonSceneTutorial");
	}

	/// <summary>
	/// Loads the clip named "General Button" through the sound manager, and Start calls it before
	/// it checks the button-click channel.
	/// </summary>
	private void LoadSceneSounds()
	{
		SoundManager.Instance.LoadAudioClipByName("General Button");
	}
}
