/*
 * Each frame while the DisablePublicUserContent setting is on, overwrites the configured labels
 * and inputs with replacement strings and fills a named parameter in each with a random five-digit
 * number. It also keeps hideIfDisable active only while the setting is off. The loop is one
 * coroutine started in Awake through Coroutines.Run. The number is drawn again on each enable, so
 * a screen shown again gets a new placeholder.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Handles all UI that has public user content. Ideally this means changing the UI to depend
/// on another value. Failing that it means replacing the content with a random numeric
/// placeholder instead.
/// </summary>
public class PublicUserContentHandler : MonoBehaviour
{
        /// <summary>
        /// Shared by all instances and read every frame, so switching it takes effect on the next
        /// frame without a restart.
        /// </summary>
        public static Localization.Bool DisablePublicUserContent = new Localization.Bool("settings", "disable_publicusercontent", false);

        [SerializeField]
        private GameObject hideIfDisable;
        [SerializeField]
        private UILabelReplaceInfo[] uiLabelReplaceInfos;
        [SerializeField]
        private UIInputReplaceInfo[] uiInputReplaceInfos;

        protected int randomInt;
        
        protected void Awake()
        {
                randomInt = GetRandomInt();
                Coroutines.Run(UpdateContent());
        }

        protected void OnEnable()
        {
                randomInt = GetRandomInt();
        }
        
        IEnumerator UpdateContent()
        {
                // Unity's null comparison turns true once the component is destroyed, which ends
                // the loop; disabling alone does not stop it.
                while(this != null)
                {
                        if(DisablePublicUserContent)
                        {
                                for(int i = 0; i < uiLabelReplaceInfos.Length; i++)
                                {
                                        var info = uiLabelReplaceInfos[i];
                                        // The parameter is set only when the replacement is a
                                        // localized item and a parameter name is given; otherwise
                                        // the replacement is used unchanged. SetParameter is
                                        // called on that same item every frame.
                                        if(info.replaceWith.value is Localization.LocalizedStringItem
                                                && !string.IsNullOrEmpty(info.replaceParam))
                                        {
                                                (info.replaceWith.value as Localization.LocalizedStringItem
                                                        ).SetParameter(info.replaceParam
                                                        , new UnlocalizedStringItem(randomInt.ToString(), StringItem.Effect.NoEffect));
                                        }

                                        info.uiLabel.text = info.replaceWith;
                                }

                                for(int i = 0; i < uiInputReplaceInfos.Length; i++)
                                {
                                        var info = uiInputReplaceInfos[i];
                                        if(info.replaceWith.value is Localization.LocalizedStringItem
                                                && !string.IsNullOrEmpty(info.replaceParam))
                                        {
                                                (info.replaceWith.value as Localization.LocalizedStringItem
                                                        ).SetParameter(info.replaceParam
                                                        , new UnlocalizedStringItem(randomInt.ToString(), StringItem.Effect.NoEffect));
                                        }

                                        // Inputs take the resolved string, while labels are
                                        // assigned the serialized string itself.
                                        info.uiInput.value = info.replaceWith.value.Value;
                                }
                        }

                        if(hideIfDisable != null)
                        {
                                // Runs whether or not the setting is on, so turning the setting
                                // off shows the object again; this code does not put back label
                                // texts it has already replaced.
                                hideIfDisable.SetActive(!DisablePublicUserContent);
                        }

                        yield return null;
                }
        }
        
        private int GetRandomInt()
        {
                // The upper bound of the integer overload is exclusive, so values run from 10000
                // to 99998.
                return UnityEngine.Random.Range(10000, 99999);
        }
        
        [System.Serializable]
        public class TextReplaceInfo
        {
                /// <summary>
                /// Text shown in place of user content; replaceParam names the parameter in it that
                /// receives the random number.
                /// </summary>
                public SerializedString replaceWith;
                public string replaceParam;
        }
        
        [System.Serializable]
        public class UILabelReplaceInfo : TextReplaceInfo
        {
                public UILabel uiLabel;
        }

        [System.Serializable]
        public class UIInputReplaceInfo : TextReplaceInfo
        {
                public UIInput uiInput;
        }
}
