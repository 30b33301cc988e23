/*
 * Writes the saved game's research points into the label every frame, reusing one string item.
 */
using UnityEngine;

public class PlayerResearchPointsLabel : MonoBehaviour
{
    [SerializeField]
    private UILabel numberLabel;

    private UnlocalizedStringItem researchPointsValue = new UnlocalizedStringItem(string.Empty, StringItem.Effect.NoEffect);

    protected void Update()
    {
        float value = InterstellarProfileManager.CurrentSaveGame.GameData.Resources.ResearchPoints;
        // Uses the float's default formatting, with no group separators.
        researchPointsValue.text = value.ToString();
        numberLabel.text = researchPointsValue;
    }
}
