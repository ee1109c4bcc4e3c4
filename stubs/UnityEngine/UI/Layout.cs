// Stand-in for UnityEngine.UI's layout (LayoutGroup, VerticalLayoutGroup, ScrollRect): settings kept as set; nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding = new RectOffset();
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
	}
}
