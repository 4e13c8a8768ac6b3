// Stand-in for Unity's UnityEngine.UI and UnityEngine.EventSystems (the host engine is not here): the
// members that the game's scripts call. They store what is set, so it can be read back; nothing is drawn.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		Material ownMaterial;
		public Color color = Color.white;
		public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } set { ownMaterial = value; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
		/// <summary>Sizes the image to its sprite in Unity; sprites here have no size.</summary>
		public void SetNativeSize() { }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Outline : MonoBehaviour
	{
		public Color effectColor;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable { }

	public class GridLayoutGroup : MonoBehaviour
	{
		public Vector2 cellSize;
		public Vector2 spacing;
	}

	public class LayoutElement : MonoBehaviour
	{
		public float minWidth;
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public class PointerEventData { }
}
