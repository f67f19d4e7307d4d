/*
 * Drives per-frame environment and speed effects from raycasts cast out of the player. A sideways
 * ray dims the shadow light under shadow casters, and a forward ray hits marker colliders that
 * switch fog and camera colours between tunnel and city. Shorter forward rays toggle the
 * controller's swing mode. While the current thief is dead, the player runs at 65 with blur and
 * obstacles ahead become coins. Afterwards the speed is set to 55 once.
 */
using UnityEngine;

public class PlayerShadow : MonoBehaviour
{
    public GameObject CameraBackGroud;
    public Transform[] rayPoints;
    public Color inTunle;
    public Color inCity;
    public Light shadowlight;

    public float length;
    float intencityOfColor;
    RaycastHit hit;

    public LayerMask layerMask;
    public LayerMask layerMaskForward;
    public LayerMask convertCoinLayer;

    bool isPlayerSpeedUpdate = false;
    bool isChange = false;
    bool isChangeCity = false;

	void Update ()
    {
      Ray ray = new Ray(transform.position,transform.right);


        // A miss restores full intensity. A hit on anything not tagged Shadows leaves the
        // intensity as it was.
        if (Physics.Raycast(ray, out hit, length, layerMask))
        {
            if (hit.collider.tag == "Shadows")
            {
                shadowlight.intensity = 0.3f;
            }
        }
        else
        {
            shadowlight.intensity = 0.86f;
        }


        Ray rayForward = new Ray(transform.position, transform.forward);

        // The tunnel and city flags are kept exclusive. Setting one clears the other, and a
        // DontChangeColor marker clears both.
        if (Physics.Raycast(rayForward, out hit, 60.0f, layerMaskForward))
        {
            if (hit.collider.name == "ChangeTunleColor")
            {
                if(!isChange)
                {
                    isChangeCity = false;
                    isChange = true;
                }
            }

            if (hit.collider.name == "ChangeCityColor")
            {
                if(!isChangeCity)
                {
                    isChange = false;
                    isChangeCity = true;
                }
            }

            if(hit.collider.name == "DontChangeColor")
            {
                isChange     = false;
                isChangeCity = false;
            }
        }

        if(isChange)
        {
            CameraBackGroud.SetActive(false);
            // Color.Lerp clamps its factor to 1, so 10f snaps straight to the target colour
            // instead of blending.
            RenderSettings.fogColor = Color.Lerp(Camera.main.backgroundColor, inTunle, 10f);
            Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, inTunle, 10f);
        }

        if(isChangeCity)
        {
            CameraBackGroud.SetActive(true);
            RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, inCity, 10f);
            Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, inCity, 10f);
        }


        if (Physics.Raycast(rayForward, out hit, 10.0f, layerMaskForward))
        {
            if (hit.collider.name == "SwingCollider")
            {
                PlayerManager.Instance.playerControllerObjRef.swingMode = true;
            }
        }

        if (Physics.Raycast(rayForward, out hit, 10.0f, layerMaskForward))
        {
            if (hit.collider.name == "SwingColliderStop")
            {
                PlayerManager.Instance.playerControllerObjRef.swingMode = false;
            }
        }
        


        // This branch reapplies the boost on every frame the thief stays dead. The flag then lets
        // the else branch restore normal running exactly once.
        if(PlayerManager.Instance.currentThiefObjRef.isThiefDead)
        {
            PlayerManager.Instance.playerControllerObjRef.FastRun(true);
            PlayerManager.Instance.playerControllerObjRef.isInvisibleMode = true;

            PlayerManager.Instance.speed = 65;
            PlayerManager.Instance.playerControllerObjRef.speedMove = 65;

            isPlayerSpeedUpdate = true;
            Camera.main.GetComponent<MotionBlur>().enabled = true;
            ConvertObastacleIntoCoin();

        }

        else if(isPlayerSpeedUpdate)
        {
            PlayerManager.Instance.playerControllerObjRef.isInvisibleMode = false;
            PlayerManager.Instance.playerControllerObjRef.BackToNormal();

            PlayerManager.Instance.playerControllerObjRef.FastRun(false);
            PlayerManager.Instance.speed = 55;
            PlayerManager.Instance.playerControllerObjRef.speedMove = 55;
            isPlayerSpeedUpdate = false;
            Camera.main.GetComponent<MotionBlur>().enabled = false;
        }

    }

    /// <summary>
    /// Each ray point casts 60 units ahead. Dodge-check and manhole colliders hide their parent
    /// object, and a truck clone hides itself. Each hit places 10 big coins at the hit transform.
    /// </summary>
    public void ConvertObastacleIntoCoin()
    {
        RaycastHit carHit;

        foreach (Transform point in rayPoints)
        {
            Ray rayCoin = new Ray(point.position,point.forward);

            if (Physics.Raycast(rayCoin, out carHit, 60.0f,convertCoinLayer))
            {
                if (carHit.collider.name == "DodgeCheckCollider" || carHit.collider.name == "Man_hole" || carHit.collider.name == "DodgeCheckColliderRight" || carHit.collider.name == "DodgeCheckColliderLeft")
                {
                    carHit.collider.transform.parent.gameObject.SetActive(false);
                    CoinManager.Instance.PlaceCoinInBetween(CoinManager.CoinType.BigCoin, 10, carHit.transform);
                }

                if (carHit.collider.name == "Truck(Clone)")
                {
                    carHit.collider.gameObject.transform.gameObject.SetActive(false);
                    CoinManager.Instance.PlaceCoinInBetween(CoinManager.CoinType.BigCoin, 10, carHit.transform);
                }
            }
        }
    }
}
