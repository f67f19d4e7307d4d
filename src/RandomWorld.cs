/*
 * Enables one of several path meshes at random each time the object is enabled. The chosen path is
 * recorded in isPathEnable.
 */
using UnityEngine;

public class RandomWorld : MonoBehaviour {

    public GameObject pathAMesh;
    public GameObject pathBMesh;
    public GameObject pathCMesh;

    [HideInInspector]
    public bool isPathEnable = false;


    void OnEnable () 
    {
        if(Application.loadedLevelName == "AZGamePlay")
        {
            // Range(0,4) yields 0 to 3. In AZ, 1 picks A (25%), 2 picks B (25%) and 0 or 3 pick C
            // (50%). Only A sets isPathEnable.
            int random = Random.Range(0,4);
            
            if(random == 1)
            {
                isPathEnable = true;
                pathCMesh.SetActive(false);
                pathBMesh.SetActive(false);
                pathAMesh.SetActive(true);
            }
            else if(random == 2)
            {
                isPathEnable = false;
                pathBMesh.SetActive(true);
                pathAMesh.SetActive(false);
                pathCMesh.SetActive(false);
            }
            else
            {
                isPathEnable = false;
                pathAMesh.SetActive(false);
                pathBMesh.SetActive(false);
                pathCMesh.SetActive(true);
            }
        }

        else
        {
            // Elsewhere 1 picks A (25%) and any other value picks B (75%). The C mesh is left
            // untouched.
            int random = Random.Range(0,4);
            if(random == 1)
            {
                isPathEnable = true;
                pathAMesh.SetActive(true);
                pathBMesh.SetActive(false);
            }
            else
            {
                isPathEnable = true;
                pathAMesh.SetActive(false);
                pathBMesh.SetActive(true);
            }
        }
    }
}
