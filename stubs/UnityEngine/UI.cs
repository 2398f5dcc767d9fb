// Stand-in for Unity's UI: graphics, buttons, toggles, input fields and layout groups keep their state; nothing is drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Canvas : Behaviour { }
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}
	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
		public void SetNativeSize()
		{
			// This stub uses the whole texture's width and height, while Unity uses the sprite's
			// rect and pixels-per-unit.
			if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height);
		}
	}


	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>A tap on the button: onClick runs when it is active and interactable.</summary>
		public void Press() { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
	}

	public class ToggleGroup : MonoBehaviour
	{
		public bool allowSwitchOff;
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		public ToggleGroup group;
		[SerializeField] bool m_IsOn;
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				// Only toggles under the group's own transform are switched off here. In Unity,
				// any toggle whose group field names the group belongs to it, wherever it sits.
				if (value && group != null)
					foreach (Toggle other in group.transform.GetComponentsInChildren<Toggle>(true))
						if (other != this && other.group == group && other.isOn) other.isOn = false;
				onValueChanged.Invoke(value);
			}
		}
		/// <summary>A tap on the toggle: turns it on, or off where its group allows.</summary>
		public void Press()
		{
			if (!interactable || !isActiveAndEnabled) return;
			if (isOn && group != null && !group.allowSwitchOff) return;
			isOn = !isOn;
		}
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public class OnChangeEvent : UnityEvent<string> { }
		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		[SerializeField] string m_Text = "";
		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; onValueChanged.Invoke(m_Text); }
		}
	}


	public class LayoutGroup : MonoBehaviour { }
	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize = new Vector2(100, 100);
	}
}
