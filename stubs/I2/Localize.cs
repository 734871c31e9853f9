// Stand-in for the I2 Localization plug-in's Localize component (I2.Loc), plain: it puts the
// current language's translation of Term into the Text on its GameObject (text only, no fonts).
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	public class Localize : MonoBehaviour
	{
		public string Term;

		// Every instance is known to LocalizationManager, inactive ones too, as I2 finds them all.
		public Localize ()
		{
			LocalizationManager.Register (this);
		}

		void OnEnable ()
		{
			OnLocalize ();
		}

		public void SetTerm (string primary, string secondary = null)
		{
			if (primary != null)
				Term = primary;
			OnLocalize ();
		}

		public void OnLocalize ()
		{
			string translation = LocalizationManager.GetTranslation (Term);
			Text text = GetComponent<Text> ();
			if (translation != null && text != null)
				text.text = translation;
		}
	}
}
