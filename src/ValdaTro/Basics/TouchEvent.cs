using UnityEngine;
using UnityEngine.Events;

namespace ValdaTro.Basics
{
	/// <summary>
	/// An object of the menu background that reacts to a tap (MenuEvents finds it under the touch).
	/// </summary>
	public class TouchEvent : MonoBehaviour
	{
		public UnityEvent onTouch = new UnityEvent();

		public void Touched()
		{
			onTouch.Invoke();
		}
	}
}
