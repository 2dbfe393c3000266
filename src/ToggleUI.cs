/*
 * Shows the objects for the current GameView and hides the ones for the view just left, checking
 * each frame whether the view has changed.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class ToggleUI : MonoBehaviour
{
    public GameObject[] toDisplayOnCreation;
    public GameObject[] toDisplayOnWarp;
    public GameObject[] toDisplayOnControl;

    public Dictionary<GameView, GameObject[]> displayed;

    GameView _prevFrameView;

    private void Start()
    {
        displayed = new Dictionary<GameView, GameObject[]>();
        displayed[GameView.DroneCreation] = toDisplayOnCreation;
        displayed[GameView.WarpSelection] = toDisplayOnWarp;
        displayed[GameView.DroneControl] = toDisplayOnControl;

        // Only the starting view's objects are switched on here; the objects for other views keep
        // their scene state.
        foreach (GameObject go in displayed[Game.instance.currentView])
            go.SetActive(true);
    }

    void Update()
    {
        // _prevFrameView starts at GameView's default value. If the game starts in a different
        // view, the first frame therefore hides the default view's objects and shows the current
        // view's objects again.
        if (_prevFrameView != Game.instance.currentView)
        {
            foreach (GameObject go in displayed[_prevFrameView])
                go.SetActive(false);
            foreach (GameObject go in displayed[Game.instance.currentView])
                go.SetActive(true);

            _prevFrameView = Game.instance.currentView;
        }
    }
}
