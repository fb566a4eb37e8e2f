/*
 * Reapplies layer as the renderer's sorting order on start and every frame.
 */
using UnityEngine;

public class LayerOrder : MonoBehaviour
{
	public int layer;

	public virtual void Start()
	{
		GetComponent<Renderer>().sortingOrder = layer;
	}

	public virtual void Update()
	{
		GetComponent<Renderer>().sortingOrder = layer;
	}
}
