/*
 * Fills one leaderboard row's rank, name and score labels as unlocalized text, keeping each
 * label's own string effect. A null picture leaves the current texture in place instead of
 * clearing it.
 */
using UnityEngine;

public class UILeaderboardEntry : MonoBehaviour {
	[SerializeField] private UILabel rankLabel;
	[SerializeField] private UILabel nameLabel;
	[SerializeField] private UILabel scoreLabel;
	[SerializeField] private UITexture pictureTexture;

	public virtual void SetProperties(int rank, string name, int score, Texture2D picture) {
		rankLabel.text = new UnlocalizedStringItem(rank.ToString(), rankLabel.stringEffect);
		nameLabel.text = new UnlocalizedStringItem(name, nameLabel.stringEffect);
		scoreLabel.text = new UnlocalizedStringItem(score.ToString(), scoreLabel.stringEffect);

		if (picture != null) {
			pictureTexture.mainTexture = picture;
		}
	}
}
