using UnityEngine;

public class MainScreen : IScreen
{
    [SerializeField] private UIButton play = null;

    private void Awake()
    {
        play.onClick.Add(new EventDelegate(OnPlayClick));
    }

    private void OnPlayClick()
    {
        GamePlay.instance.StartGame();
        gameObject.SetActive(false);
    }
}
