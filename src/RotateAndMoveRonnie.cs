using UnityEngine;

public class RotateAndMoveRonnie : MonoBehaviour {

    /// <summary>
    /// Detaches the first child so it survives, then destroys this object after one second.
    /// </summary>
    public void RemoveCharacter()
    {
        transform.GetChild(0).transform.parent = null;
        Destroy(gameObject,1);
    }
}
