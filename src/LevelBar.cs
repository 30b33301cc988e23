/*
 * Each frame writes Level, formatted for the current culture, into the label's level parameter and
 * shows Progress on the slider, hiding the slider once IsMaxLevel is set.
 */
using UnityEngine;
using System.Globalization;

public class LevelBar : MonoBehaviour
{
    [SerializeField]
    UILabel numberLabel;
    [SerializeField]
    UISlider progressBar;
    [SerializeField]
    string levelParameter = "level";

    UnlocalizedStringItem levelValue = new UnlocalizedStringItem(string.Empty, StringItem.Effect.NoEffect);

    public int Level { get; set; }
    public float Progress { get; set; }
    public bool IsMaxLevel { get; set; }

    protected void Update()
    {
        // N0 adds group separators, for example 1,000 for 1000.
        levelValue.text = CultureInfo.CurrentCulture != null ? Level.ToString("N0", CultureInfo.CurrentCulture) : Level.ToString("N0");
        numberLabel.SetParameter(levelParameter, levelValue);

        progressBar.gameObject.SetActive(!IsMaxLevel);
        progressBar.value = Progress;
    }
}
