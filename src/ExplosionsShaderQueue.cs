/*
 * Raises the render queue of this object's material by AddQueue at start. It does this through the
 * Renderer when there is one, otherwise through a Projector after a 0.1 second delay, and it
 * resets the renderer's queue on disable.
 */
using UnityEngine;

public class ExplosionsShaderQueue : MonoBehaviour
{
	Renderer rend;
	public int AddQueue = 1;

    void Start()
    {
        rend = GetComponent<Renderer>();

        if (rend != null)
        {
            // sharedMaterial is the material asset itself, so every renderer using it sees the
            // changed queue.
            rend.sharedMaterial.renderQueue += AddQueue;
        }
        else // there is no renderer for projector
        {
            Invoke("SetProjectorQueue", 0.1f);
        }
    }
	
    void SetProjectorQueue()
    {
        GetComponent<Projector>().material.renderQueue += AddQueue;
    }

	void OnDisable()
	{
        if (rend != null)
        {
            // Setting -1 makes the material use its shader's own queue again; it does not subtract
            // AddQueue.
            rend.sharedMaterial.renderQueue = -1;
        }
	}

}
