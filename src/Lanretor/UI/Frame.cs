using UnityEngine;

namespace Lanretor.UI {
	/// <summary>
	/// A screen that PPFrameManager stacks. Identifier names it, such as "VENUEFRAME".
	/// </summary>
	public class Frame : MonoBehaviour {
		public string Identifier;

		public virtual void Show() {
			gameObject.SetActive(true);
		}

		public virtual void Hide(bool animated = false) {
			gameObject.SetActive(false);
		}

		public virtual void DidPressBack() {
		}

		public virtual void DidFocus() {
		}

		public virtual void DidUnfocus() {
		}
	}
}
