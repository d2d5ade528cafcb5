// Stand-in for UnityEngine.UI (Text, Image, Button, ...): plain data plus events; the engine is not available here.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		private float fill = 1f;

		public Sprite sprite { get; set; }

		public float fillAmount
		{
			get
			{
				return fill;
			}
			set
			{
				fill = Mathf.Clamp01(value);
			}
		}
	}

	public class RawImage : MaskableGraphic
	{
	}

	public class Text : MaskableGraphic
	{
		private string content = string.Empty;

		public string text
		{
			get
			{
				return content;
			}
			set
			{
				content = value ?? string.Empty;
			}
		}
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		/// <summary>
		/// Nothing here invokes onClick or checks interactable, whereas Unity's button runs it on a
		/// click only while interactable.
		/// </summary>
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class InputField : Selectable
	{
		private string content = string.Empty;

		public string text
		{
			get
			{
				return content;
			}
			set
			{
				content = value ?? string.Empty;
			}
		}
	}

	public class ScrollRect : UIBehaviour
	{
		public Vector2 velocity;

		public void StopMovement()
		{
			velocity = Vector2.zero;
		}
	}

	public class GraphicRaycaster : UIBehaviour
	{
	}
}
