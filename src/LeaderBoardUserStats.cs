using UnityEngine;

/// <summary>
/// The player's own row; place -1 means unknown and shows "?".
/// </summary>
public class LeaderBoardUserStats : MonoBehaviour
{
    [SerializeField] private UILabel nameLabel;
    [SerializeField] private UILabel placeLabel;
    [SerializeField] private UILabel scoreLabel;

    public void SetStat(string name, int place, int score)
    {
        nameLabel.text = name;
        placeLabel.text = place == -1 ? "?" : place.ToString();
        scoreLabel.text = score.ToString();
    }
}
