/*
 * Component that holds a private array of sprites and defines no behaviour.
 */
using UnityEngine;

public class ScoreImage : MonoBehaviour {
	private Sprite[] imageNumber;
}
