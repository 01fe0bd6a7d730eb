/// <summary>
/// Has no members of its own and takes all behaviour from PlayerGift.
/// </summary>
public class PlayerRewardVideo : PlayerGift<PlayerRewardVideo>
{
}
