using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button that opens the field page unless a UI animation is running.
/// </summary>
[RequireComponent(typeof(Button))]
public class StarLevelButton : MonoBehaviour {
	 /// <summary>
	 /// Does nothing while CPanel.uiAnimation is above zero, matching LevelButton.OnClick.
	 /// </summary>
	 public void OnClick() {
        if (CPanel.uiAnimation > 0) { return; }
        UIServer.main.ShowPage("Field");
    }
}
