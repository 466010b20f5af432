/*
 * An obstacle that shows a ghost of its required formation on the divers' plane and scores the
 * player when that ghost is removed. ObstacleManager calls SpawnPreview as the obstacle approaches
 * and DestroyPreview once it has passed. Any trigger contact in between marks it hit, and solid
 * obstacles also knock the touching diver away.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public formationType myType;
    public int pointValue = 100;
    public bool isSolid;
    bool wasHit;

    FormationManager formationManager;
    SkydiverManager skydiverManager;
    GameMaster gameMaster;

    GameObject myPreview;

    void Start()
    {
        print(myType.ToString());

        formationManager = FindObjectOfType<FormationManager>();
        gameMaster = FindObjectOfType<GameMaster>();
        skydiverManager = FindObjectOfType<SkydiverManager>();
    }

    public void SpawnPreview(Color previewColor)
    {
        if(formationManager == null)
        {
            // Looked up again here in case this runs before Start has assigned it.
            formationManager = FindObjectOfType<FormationManager>();
        }
        myPreview = Instantiate(formationManager.Formations.GetFormation(myType));
        // The ghost sits at height 0, the divers' plane, directly under the obstacle's x and z.
        myPreview.transform.position = new Vector3(transform.position.x, 0, transform.position.z);

        Renderer[] renderers = myPreview.GetComponentsInChildren<Renderer>();

        foreach (Renderer r in renderers)
        {
            r.material.SetColor("_TintColor", previewColor);
        }
    }
    public void DestroyPreview()
    {
        if (formationManager.ActiveFormation != null)
        {
            // Success needs the committed formation at the ghost's exact position and the first
            // diver within half a unit of its target. With pointValue 100, a clean pass gives
            // +100, a touched pass -50 and anything else -100.
            if (formationManager.ActiveFormation.transform.position == myPreview.transform.position && skydiverManager.Skydivers[0].InPosition())
            {
                if (!wasHit)
                {
                    print("Success!!");
                    gameMaster.AddPlayerScore(pointValue);
                }

                else
                {
                    print("Close!!");
                    gameMaster.ReducePlayerScore(pointValue / 2);
                }
            }
            else
            {
                print("Fail");
                gameMaster.ReducePlayerScore(pointValue);
            }
        }
        else
        {
            print("Fail");
            gameMaster.ReducePlayerScore(pointValue);
        }

        Destroy(myPreview);
    }

    public bool HasPreview()
    {
        if (myPreview == null)
            return false;
        else
            return true;
    }
    private void OnTriggerEnter(Collider collider)
    {
        // Any collider entering sets this, not only divers.
        wasHit = true;
        if (isSolid && collider.GetComponentInParent<Skydiver>() != null)
            collider.GetComponentInParent<Skydiver>().Impact();
    }
}
