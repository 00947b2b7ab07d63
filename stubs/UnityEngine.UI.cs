// Stand-in for Unity's UI package (UnityEngine.UI): components that only hold what is set on them.
using UnityEngine;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Outline : Behaviour
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
	}

	public class Scrollbar : Behaviour
	{
		public float value;
	}

	public class Slider : Behaviour
	{
		public float value;
	}
}
