/*
 * Sets the sorting layer name and order on this object's mesh, particle or trail renderer, once at
 * Start or whenever Refresh is called again.
 */
using UnityEngine;

public class SetSortingLayer : MonoBehaviour {

    public SortingLayerType type;
    public string sortingLayerName;
    public int sortingOrder;
    /// <summary>
    /// Picks which component on this GameObject receives the sorting values.
    /// </summary>
    public enum SortingLayerType
    {
        Mesh,
        Particle,
        Trail
    }

    void Start()
    {
        Refresh();
    }
	
	/// <summary>
	/// Public so the fields can be changed and applied again at runtime; each case requires its
	/// component on the same GameObject.
	/// </summary>
	public void Refresh () {
        switch (type)
        {
            case SortingLayerType.Mesh:
                {
                    GetComponent<Renderer>().sortingLayerName = sortingLayerName;
                    GetComponent<Renderer>().sortingOrder = sortingOrder;
                    break;
                }
            case SortingLayerType.Particle:
                {
                    // Reaches the Renderer on the particle system's own GameObject.
                    GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = sortingLayerName;
                    GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = sortingOrder;
                    break;
                }
            case SortingLayerType.Trail:
                {
					var trail = GetComponent<TrailRenderer>();
					trail.sortingLayerName = sortingLayerName;
					trail.sortingOrder = sortingOrder;
					break;
				}
		}
	
	}
}
