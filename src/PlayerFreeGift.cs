public class PlayerFreeGift : PlayerGift<PlayerFreeGift>
{
}
