/*
 * Hiding the current screen pushes it onto a history list. Back, fired by the back button or the
 * Escape key, pops the last entry and shows it without pushing again. Every screen shown is
 * reported to StatisticsManager by name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shows one screen at a time and goes back through the screens shown before.
/// </summary>
public class ScreenController : SingletonMonoBehaviour<ScreenController>
{
    /// <summary>
    /// SelectScreen shows the first entry of the requested type; if the list has none, First
    /// throws.
    /// </summary>
    [SerializeField] private List<IScreen> screens = new List<IScreen>();
    [SerializeField] private UIButton backButton = null;

    private IScreen _currentScreen;
    private List<IScreen> _history = new List<IScreen>();
    private bool _backButtonInput = true;

    private void Awake()
    {
        // The screen that the scene leaves active is the first one shown.
        _currentScreen = screens.FirstOrDefault(screen => screen.gameObject.activeSelf);
        backButton.onClick.Add(new EventDelegate(Back));
    }

    public void SelectScreen<T>(bool clearHistory = false) where T : IScreen
    {
        if (_currentScreen)
        {
            _currentScreen.Hide();
            // Pushed before the clear below, so clearHistory also drops this screen.
            _history.Add(_currentScreen);
        }
        if (clearHistory)
        {
            _history.Clear();
        }
        Show(screens.OfType<T>().First());
    }

    public void EnableBackButtonInput(bool enable)
    {
        _backButtonInput = enable;
    }

    public void ShowBackButon()
    {
        backButton.gameObject.SetActive(true);
    }

    public void HideBackButton()
    {
        backButton.gameObject.SetActive(false);
    }

    private void Show(IScreen screen)
    {
        _currentScreen = screen;
        screen.Show();
        StatisticsManager.LogScreen(screen.name);
    }

    private void Back()
    {
        if (!_backButtonInput || _history.Count == 0)
        {
            return;
        }
        var previous = _history[_history.Count - 1];
        _history.RemoveAt(_history.Count - 1);
        // The current screen is hidden but not pushed, so repeated Back calls walk the history
        // down to its first entry.
        _currentScreen.Hide();
        Show(previous);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }
    }
}
