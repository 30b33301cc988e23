using UnityEngine;
using System;

/// <summary>
/// Created this class to avoid having to duplicate localized strings for tutorial descriptions,
/// where the localization is nearly identical apart from one part.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class PostPrefixLocalizedString : MonoBehaviour
{
        [SerializeField]
        private string prefix;
        [SerializeField]
        private string postfix;

        private UILabel label;

        [SerializeField]
        private StringItem.Effect effect = StringItem.Effect.ForcedUpper;

        void Awake()
        {
                label = GetComponent<UILabel>();
                // Runs on each localization load and wraps the label's current text, so the
                // label's own localized text must already be in place by then.
                Localization.onLocalizationLoaded += () => {
                        var text = string.Format("{0}{1}{2}"
                                                        , prefix.Trim()
                                                        , (string)label.text
                                                        , postfix.Trim());
                        // Replaces the localized text with a fixed string, so the effect is
                        // applied here rather than by the localization.
                        label.text = new UnlocalizedStringItem(text, effect);
                };
        }
}
