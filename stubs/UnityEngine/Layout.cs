// Stand-in for the Unity engine's UI layout members (LayoutElement, ScrollRect.normalizedPosition): values only.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public partial class LayoutElement : UIBehaviour
	{
		public float minWidth { get; set; } = -1f;
		public float minHeight { get; set; } = -1f;
	}
	public partial class ScrollRect
	{
		public Vector2 normalizedPosition
		{
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; }
		}
	}
}
