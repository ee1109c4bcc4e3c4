// Stand-in for UnityEngine.UI's selectables (Selectable, Button, Slider): state and events only; the player presses a Button by invoking its onClick.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		/// <summary>
		/// A plain field here: setting it runs no state transition and no deselection as Unity's
		/// property does, and nothing in this stub checks it before onClick is invoked.
		/// </summary>
		public bool interactable = true;

		public Animator animator
		{
			get { return GetComponent<Animator>(); }
		}
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] bool m_WholeNumbers;
		[SerializeField] float m_Value;
		public SliderEvent onValueChanged = new SliderEvent();

		public float minValue
		{
			get { return m_MinValue; }
			set { if (m_MinValue != value) { m_MinValue = value; Set(m_Value); } }
		}

		public float maxValue
		{
			get { return m_MaxValue; }
			set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value); } }
		}

		public bool wholeNumbers
		{
			get { return m_WholeNumbers; }
			set { if (m_WholeNumbers != value) { m_WholeNumbers = value; Set(m_Value); } }
		}

		public virtual float value
		{
			get { return m_WholeNumbers ? (float)Math.Round(m_Value, MidpointRounding.ToEven) : m_Value; }
			set { Set(value); }
		}

		public float normalizedValue
		{
			get { return m_MinValue == m_MaxValue ? 0f : Clamp01((value - m_MinValue) / (m_MaxValue - m_MinValue)); }
			set { this.value = m_MinValue + (m_MaxValue - m_MinValue) * Clamp01(value); }
		}

		public virtual void SetValueWithoutNotify(float input)
		{
			Set(input, false);
		}

		// Clamps to [minValue, maxValue], rounds when wholeNumbers, and reports a change.
		protected virtual void Set(float input, bool sendCallback = true)
		{
			float v = input < m_MinValue ? m_MinValue : input > m_MaxValue ? m_MaxValue : input;
			if (m_WholeNumbers)
				v = (float)Math.Round(v, MidpointRounding.ToEven);
			if (m_Value == v)
				return;
			m_Value = v;
			if (sendCallback)
				onValueChanged.Invoke(v);
		}

		static float Clamp01(float v)
		{
			return v < 0f ? 0f : v > 1f ? 1f : v;
		}
	}
}
