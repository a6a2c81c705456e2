// Stand-in for Unity UI (UnityEngine.UI), UnityEngine.Events and UnityEngine.EventSystems: the widgets keep their state,
// events call their listeners, and nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase
	{
		public int GetPersistentEventCount() { return 0; }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] readonly List<UnityAction> m_Calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
		public void RemoveAllListeners() { m_Calls.Clear(); }
		public void Invoke() { foreach (UnityAction a in m_Calls.ToArray()) a(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		[NonSerialized] readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
		public void RemoveAllListeners() { m_Calls.Clear(); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in m_Calls.ToArray()) a(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, Select, Deselect }

	public class BaseEventData
	{
		public BaseEventData() { }
		public BaseEventData(EventSystem eventSystem) { }
		public GameObject selectedObject;
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position;
		public Vector2 delta;
		public int pointerId;
		public GameObject pointerPress;
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }

	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		static EventSystem s_Current;
		public static EventSystem current
		{
			get { return s_Current ? s_Current : s_Current = (EventSystem)FindObjectOfType(typeof(EventSystem)); }
			set { s_Current = value; }
		}
		public GameObject currentSelectedGameObject { get; private set; }
		public bool IsPointerOverGameObject() { return false; }
		public bool IsPointerOverGameObject(int pointerId) { return false; }
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
	}

	public class EventTrigger : MonoBehaviour
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		/// <summary>Delivers a pointer event to the entries of that kind, as the input module does.</summary>
		public void Raise(EventTriggerType type, BaseEventData data)
		{
			foreach (Entry e in triggers.ToArray())
				if (e.eventID == type)
					e.callback.Invoke(data);
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public Material material;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
		public void SetAllDirty() { }
		public void SetNativeSize() { }
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color.a = alpha; }
	}

	public class MaskableGraphic : Graphic
	{
		public bool maskable = true;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite;
		public Sprite overrideSprite;
		public Type type;
		public FillMethod fillMethod;
		public float fillAmount = 1f;
		public bool preserveAspect;
		public bool fillClockwise = true;
		public int fillOrigin;
		public Texture mainTexture { get { return sprite == null ? null : sprite.texture; } }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	}

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Text : MaskableGraphic
	{
		public string text = string.Empty;
		public Font font;
		public int fontSize = 14;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool resizeTextForBestFit;
		public bool supportRichText = true;
		public float lineSpacing = 1f;
		public float preferredWidth { get { return text.Length * fontSize * 0.5f; } }
		public float preferredHeight { get { return fontSize; } }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
		public bool IsInteractable() { return interactable && isActiveAndEnabled; }
		public virtual void Select() { }
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>A tap on the button, as the input module would deliver it.</summary>
		public void Click()
		{
			if (IsInteractable())
				onClick.Invoke();
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;
	}

	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		public ToggleGroup group;
		public Graphic graphic;
		[SerializeField] bool m_IsOn = true;
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue;
		public float maxValue = 1f;
		public bool wholeNumbers;
		public RectTransform fillRect;
		public RectTransform handleRect;
		[SerializeField] float m_Value;
		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers)
					v = Mathf.Round(v);
				if (m_Value == v)
					return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
		public float normalizedValue { get { return maxValue == minValue ? 0f : (value - minValue) / (maxValue - minValue); } set { this.value = Mathf.Lerp(minValue, maxValue, value); } }
	}

	public class Scrollbar : Selectable
	{
		[Serializable]
		public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged = new ScrollEvent();
		public float size = 0.2f;
		public int numberOfSteps;
		[SerializeField] float m_Value;
		public float value { get { return m_Value; } set { float v = Mathf.Clamp01(value); if (m_Value == v) return; m_Value = v; onValueChanged.Invoke(v); } }
	}

	public class ScrollRect : UIBehaviour
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		public RectTransform content;
		public RectTransform viewport;
		public bool horizontal = true;
		public bool vertical = true;
		public Vector2 velocity;
		public Scrollbar horizontalScrollbar;
		public Scrollbar verticalScrollbar;
		public Vector2 normalizedPosition;
		public float horizontalNormalizedPosition { get { return normalizedPosition.x; } set { normalizedPosition = new Vector2(value, normalizedPosition.y); } }
		public float verticalNormalizedPosition { get { return normalizedPosition.y; } set { normalizedPosition = new Vector2(normalizedPosition.x, value); } }
		public void StopMovement() { velocity = Vector2.zero; }
	}

	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }
		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public int characterLimit;
		public Text textComponent;
		public Graphic placeholder;
		[SerializeField] string m_Text = string.Empty;
		public string text
		{
			get { return m_Text; }
			set
			{
				string v = value ?? string.Empty;
				if (characterLimit > 0 && v.Length > characterLimit)
					v = v.Substring(0, characterLimit);
				if (m_Text == v)
					return;
				m_Text = v;
				onValueChanged.Invoke(v);
			}
		}
		public bool isFocused { get { return false; } }
		public void ActivateInputField() { }
	}

	public class LayoutGroup : UIBehaviour
	{
		public RectOffset padding = new RectOffset();
		public TextAnchor childAlignment;
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
		public Vector2 cellSize = new Vector2(100f, 100f);
		public Vector2 spacing;
		public Constraint constraint;
		public int constraintCount = 2;
	}

	public class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing;
	}
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class LayoutElement : UIBehaviour
	{
		public float minWidth = -1f;
		public float minHeight = -1f;
		public float preferredWidth = -1f;
		public float preferredHeight = -1f;
		public float flexibleWidth = -1f;
		public float flexibleHeight = -1f;
		public bool ignoreLayout;
	}

	public class ContentSizeFitter : UIBehaviour { }
	public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
	public class Shadow : UIBehaviour { public Color effectColor = Color.black; public Vector2 effectDistance = new Vector2(1f, -1f); }
	public class Outline : Shadow { }
	public class CanvasScaler : UIBehaviour { }
	public class GraphicRaycaster : UIBehaviour { }

	public static class LayoutRebuilder
	{
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
	}
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	[Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;
	}
}
