/*
 * Keeps one language setting for the whole game on a singleton that survives scene loads. The
 * language is stored in PlayerPrefs under "Localization" as a Lang name, and a missing or empty
 * value means En. ChangeLang flips En and Ru and pushes the new language to every active
 * Localization component. Nothing is saved until SaveLang runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class Localizator : MonoBehaviour {

	public static Localizator Instance {get; private set;}

	private Lang curLang;
	public string curLangStr;

	void Awake() {
		// A later copy, for example one loaded with a scene again, destroys its own object so the
		// first Instance stays.
		if (Instance) {
			DestroyImmediate(gameObject);
		} else {
			DontDestroyOnLoad(gameObject);
			Instance = this;
		}
	
	LoadLang ();
	}

	public void LoadLang() {
		if (PlayerPrefs.HasKey ("Localization")) {
			curLangStr = PlayerPrefs.GetString ("Localization");
		}
		// A stored string that matches neither name leaves curLang at its previous value.
		if (curLangStr == string.Empty || curLangStr == Lang.En.ToString ()) {
			curLang = Lang.En;
		} else if (curLangStr == Lang.Ru.ToString ()) {
			curLang = Lang.Ru;
		}
	}

	public void ChangeLang() {

		if (curLangStr == string.Empty && PlayerPrefs.HasKey ("Localization")) {
			curLangStr = PlayerPrefs.GetString ("Localization");
		}	

		if (curLangStr == string.Empty || curLangStr == Lang.En.ToString ()) {
			curLang = Lang.Ru;
			curLangStr = curLang.ToString ();
		} else if (curLangStr == Lang.Ru.ToString ()) {
			curLang = Lang.En;
			curLangStr = curLang.ToString ();
		}

		// FindObjectsOfType skips inactive objects. Hidden Localization components are updated by
		// their own OnEnable, unless loadOnce has already set init.
		GameObject[] allObjs = GameObject.FindObjectsOfType<GameObject> ();
		foreach (GameObject obj in allObjs) {
			if (obj.GetComponent<Localization> ()) {
				obj.GetComponent<Localization> ().LoadLang ();
			}
		}

	}

	public void SaveLang() {
		// An empty string is never written, so a stored value is never cleared.
		if (curLangStr != string.Empty) {
		PlayerPrefs.SetString("Localization", curLangStr);
		}
	}

	public Lang GetLang() {
		return curLang;
	}
}
