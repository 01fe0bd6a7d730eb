/// <summary>
/// The index of each effect's clip in SoundManager.
/// </summary>
public enum SoundEffect
{
    MenuCarScroll,
    MenuMusicOn,
    MenuMusicOff,
    MenuNewBestAppear,
    MenuClickShare,
    PlayerCarAccelerate,
    PlayerCarBrakes,
    PlayerCarTurn,
    PlayerCarCrash,
    PlayerCarHit,
    PlayerCarHitAsphalt,
    GamePersuitComplete,
    PlayerCarFlasher,
}
