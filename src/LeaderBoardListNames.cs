using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The leaderboard's rows, "place. first last - score", one a line.
/// </summary>
public class LeaderBoardListNames : MonoBehaviour
{
    [SerializeField] private UILabel label;

    public void SetUsers(List<UserWithLevel> users)
    {
        label.text = string.Join("\n", users.Select((user, i) => string.Format("{0}. {1} {2} - {3}", i + 1, user.FirstName, user.LastName, user.Score)));
    }
}
