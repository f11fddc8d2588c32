/*
 * Shows either the en or the ru object to match Localizator's current language. With
 * loadImmediatly set, Start applies it once. Otherwise every OnEnable hides both objects and
 * applies the language a frame later, until loadOnce makes the first load final.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Localization : MonoBehaviour {

	public GameObject en;
	public GameObject ru;
	private Lang curLang;
	public bool loadImmediatly = false;
	public bool loadOnce = false;
	private bool init = false;
	// Use this for initialization
	void Start () {
		if (loadImmediatly == true) {
			LoadLang ();
		}
	
	}

	void OnEnable () {
		if (!init && !loadImmediatly) {
			StartCoroutine ("LoadLangCoroutine");
		}
	}

	IEnumerator LoadLangCoroutine() {
		ru.SetActive (false);
		en.SetActive (false);
		yield return null;
		LoadLang ();
	
	}

	public void LoadLang() {
		curLang = Localizator.Instance.GetLang ();
		// For a language other than En or Ru, both objects keep whatever active state they had.
		if (curLang == Lang.En) {
			en.SetActive (true);
			ru.SetActive(false);
		} else if (curLang == Lang.Ru) {
			ru.SetActive (true);
			en.SetActive (false);
		}
		if (loadOnce) {
		init = true;
		}
	}
}
