/*
 * Clicking a tray slot during Play starts dragging its block if the block fits somewhere on the
 * grid, and records the slot for a failed drop.
 */
using UnityEngine;

public class ButtonSpawn : MonoBehaviour{
    private void OnMouseDown() {
        if (GameManager.Ins.GetGameState() != GameState.Play) {
            return;
        }

        if (transform.childCount == 0) {
            return;
        }

        var tileSet = transform.GetChild(0).GetComponent<TileSet>();
        if (tileSet.isNotAblePos()) {
            return;
        }

        tileSet.SetParent(transform);
        GameManager.Ins.StartMovingBlock(tileSet.transform);
       
    }

   
}
