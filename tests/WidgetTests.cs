/*
 * Each test starts from a new game with the tutorial marked finished and LoadingScene loaded, so
 * Add can hang a fresh widget under that scene's "Canvas". The tests then drive widgets directly
 * and read back their state: a message dialog's callbacks and teardown, layout components that
 * resize or re-anchor a RectTransform, and components that set Animator parameters or scale over
 * time.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>Widgets that a scene places by hand, each on a scene's canvas.</summary>
	public class WidgetTests
	{
		/// <summary>
		/// xUnit builds a new instance per test, so every test begins from its own new game; -1 is
		/// the progress value the finished tutorial saves.
		/// </summary>
		public WidgetTests() { Play.NewGame(); TutorialManager.TutorialProgress = -1; Play.Load("LoadingScene"); }

		static T Add<T>() where T : Component
		{
			GameObject go = new GameObject(typeof(T).Name);
			// Passing false keeps the new object's local values instead of its world position.
			go.transform.SetParent(GameObject.Find("Canvas").transform, false);
			return go.AddComponent<T>();
		}

		[Fact]
		public void MessageDialogRunsTheChosenCallbackAndCloses()
		{
			string answer = null;
			MessageDialog.ShowOption("Quit?", () => answer = "yes", () => answer = "no");
			// The newest dialog is the last entry in the instance list.
			MessageDialog dialog = MessageDialog.GetInstanceList()[MessageDialog.GetInstanceList().Count - 1];
			Assert.Equal("Quit?", dialog.messageText.text);
			Assert.True(dialog.yesButton.activeSelf && dialog.noButton.activeSelf && !dialog.okButton.activeSelf);
			dialog.NoButtonClick();
			// Destroy takes effect only after the frame ends, hence the frame before the checks.
			Play.Frames(1);
			Assert.Equal("no", answer);
			// Unity's overloaded == reports a destroyed object as null.
			Assert.True(dialog == null);
			Assert.DoesNotContain(MessageDialog.GetInstanceList(), d => ReferenceEquals(d, dialog));
		}

		[Fact]
		public void LayoutWidgetsFollowTheCanvas()
		{
			MatchScreenSize match = Add<MatchScreenSize>();
			Play.Frames(1);
			Assert.Equal(new Vector2(768, 1366), ((RectTransform)match.transform).sizeDelta);

			GameObject content = new GameObject("content");
			// The object stays inactive while its offsets are set, so the component's reaction on
			// activation is what moves the left edge from 30 to 0 while keeping the 900 width.
			content.SetActive(false);
			content.AddComponent<CharacterEvolveChartContent>();
			RectTransform rt = (RectTransform)content.transform;
			rt.offsetMin = new Vector2(30, 0);
			rt.sizeDelta = new Vector2(900, 100);
			content.SetActive(true);
			Assert.Equal(0f, rt.offsetMin.x);
			Assert.Equal(900f, rt.offsetMax.x);

			ItemGameObject item = Add<ItemGameObject>();
			((RectTransform)item.imageItem.transform).sizeDelta = new Vector2(50, 100);
			item.Init(ResourcesManager.GetSprite(ItemDatabase.GetItemType("pt001").path), 3);
			Assert.Equal("x3", item.textCount.text);
			// The image is 50 by 100; after Init its scale times its width must still come to 50.
			Assert.Equal(50f, item.imageItem.transform.localScale.x * ((RectTransform)item.imageItem.transform).sizeDelta.x, 3);
		}

		[Fact]
		public void AnimationWidgetsSetTheirAnimatorAndTween()
		{
			AntiElementAnim anti = Add<AntiElementAnim>();
			anti.Play();
			Assert.True(anti.GetComponent<Animator>().GetBool("isPlay"));
			Play.Wait(0.2f);
			Assert.False(anti.GetComponent<Animator>().GetBool("isPlay"));

			EvolveDialogSelectAnim select = Add<EvolveDialogSelectAnim>();
			Play.Frames(1);
			select.GetComponent<Toggle>().isOn = true;
			Assert.True(select.GetComponent<Animator>().GetBool("IsSelected"));

			TutorialTapAnimation tap = Add<TutorialTapAnimation>();
			// With timeScale at 0 the tween still reaches 1.3 at 0.5 s and 0.9 at 1 s, so it runs
			// on unscaled time.
			Time.timeScale = 0f;
			Play.Wait(0.5f);
			Assert.Equal(1.3f, tap.transform.localScale.x, 2);
			Play.Wait(0.5f);
			Assert.Equal(0.9f, tap.transform.localScale.x, 2);
		}
	}
}
