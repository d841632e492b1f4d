/*
 * Fills the attached popup list with the names of the localization language assets, selects the
 * current language, and writes the user's later choice back to the localization singleton.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to a UIPopupList will create a language selection drop-down list.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour {
    private UIPopupList mList;

    void Start() {
        mList = GetComponent<UIPopupList>();

        if (Localization.instance != null && Localization.instance.languages != null && Localization.instance.languages.Length > 0) {
            // Authored entries are replaced only when languages exist; otherwise they stay, but
            // the change handler is still hooked up.
            mList.items.Clear();

            for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i) {
                TextAsset ti = Localization.instance.languages[i];
                if (ti != null) mList.items.Add(ti.name);
            }
            mList.value = Localization.instance.currentLanguage;
        }
        EventDelegate.Add(mList.onChange, OnChange);
    }

    void OnChange() {
        if (Localization.instance != null) {
            Localization.instance.currentLanguage = UIPopupList.current.value;
        }
    }
}
