// Stand-in for Unity's uGUI components (UnityEngine.UI): Text, Image, Button, Toggle, Slider, Scrollbar, ScrollRect keep their state only.
using UnityEngine;

namespace UnityEngine.UI
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		// Unity's UIBehaviour.IsActive: enabled and its object active in the hierarchy; a destroyed one throws, as in Unity.
		public virtual bool IsActive()
		{
			if (m_Destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
			return isActiveAndEnabled;
		}
		internal static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
	}

	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int resizeTextMaxSize = 40;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		float _fillAmount = 1f;
		public float fillAmount { get { return _fillAmount; } set { _fillAmount = Clamp(value, 0f, 1f); } }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable { }

	public class Toggle : Selectable
	{
		public bool isOn;
	}

	public class Slider : Selectable
	{
		float _min, _max = 1f, _value;
		bool _whole;
		public float maxValue { get { return _max; } set { _max = value; this.value = _value; } }
		public float value
		{
			get { return _value; }
			set
			{
				float v = Clamp(value, _min, _max);
				_value = _whole ? (float)System.Math.Round(v) : v;
			}
		}
	}

	public class Scrollbar : Selectable
	{
		float _size = 0.2f;
		public float size { get { return _size; } set { _size = Clamp(value, 0f, 1f); } }
	}

	public class ScrollRect : UIBehaviour
	{
		// 1 is the top of a vertical list, 0 the bottom; stored as set (Unity lets the content overshoot).
		public float verticalNormalizedPosition = 1f;
	}
}
