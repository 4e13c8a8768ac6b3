// Stand-in for the SmartLocalization package's LocalizedText: with no language data here, it shows its
// key in the Text beside it.
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
	public class LocalizedText : MonoBehaviour
	{
		public string localizedKey;

		void Start()
		{
			SetKey(localizedKey);
		}

		public void SetKey(string key)
		{
			localizedKey = key;
			GetComponent<Text>().text = key;
		}
	}
}
