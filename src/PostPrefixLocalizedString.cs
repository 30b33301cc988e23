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
        // The label's own text, and the text made from it here, which a later load does not wrap again.
        private StringItem original;
        private StringItem wrapped;
        private Action onLoaded;

        [SerializeField]
        private StringItem.Effect effect = StringItem.Effect.ForcedUpper;

        void Awake()
        {
                label = GetComponent<UILabel>();
                // Runs on each localization load and wraps the label's own text, localized anew, so
                // the label's own localized text must already be in place by then.
                onLoaded = () => {
                        if (label.text != wrapped)
                        {
                                original = label.text;
                        }
                        var text = string.Format("{0}{1}{2}"
                                                        , prefix.Trim()
                                                        , (string)original
                                                        , postfix.Trim());
                        // Replaces the localized text with a fixed string, so the effect is
                        // applied here rather than by the localization.
                        wrapped = new UnlocalizedStringItem(text, effect);
                        label.text = wrapped;
                };
                Localization.onLocalizationLoaded += onLoaded;
        }

        void OnDestroy()
        {
                Localization.onLocalizationLoaded -= onLoaded;
        }
}
