/*
 * Registers a click handler in Awake that moves from this screen to the result screen.
 */
using UnityEngine;

public class BestScreen : IScreen
{
	[SerializeField] private UIButton next = null;
	
	private void Awake ()
	{
		next.onClick.Add(
			new EventDelegate(
				() => {
					ScreenController.instance.SelectScreen<ResultScreen>(true);
				}));
	}

}
