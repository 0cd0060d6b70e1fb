// Stand-in for Unity's UI components (UnityEngine.UI): plain data holders that the scripts set and
// read. It is not Unity's UI and draws nothing.
namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = string.Empty;
	}
	public class Image : Behaviour {
		public Color color = Color.white;
		public Sprite sprite;
	}
	public class InputField : Behaviour {
		public string text = string.Empty;
	}
	public class Slider : Behaviour {
		public float value;
	}
}
