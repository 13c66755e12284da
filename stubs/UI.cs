// Stand-in for Unity's UI package (UnityEngine.UI): the widgets hold their values and nothing is
// drawn. A host clicks a Button through onClick.Invoke().
using System;

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);
	}

	public class Button : Behaviour {
		public class ButtonClickedEvent {
			event Action listeners;

			public void AddListener(Action call) {
				listeners += call;
			}

			public void Invoke() {
				listeners?.Invoke();
			}
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Behaviour {
		public float value;
	}

	public class ScrollRect : Behaviour {
		public RectTransform content;
		public Vector2 velocity;
	}
}
