/*
 * Lets the player pick and place a formation. Awake loads the formation prefabs and the nine-diver
 * set, and Start shows the first shape as a preview. Update cycles through the shapes, slides the
 * preview on a one-unit grid and commits it. Committing copies the preview into a hidden formation
 * whose child transforms become the divers' targets, matched by index to the SkydiverManager list.
 * Escape loads the menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FormationManager : MonoBehaviour
{
    SkydiverManager skydiverManager;

    GameObject activeFormation;
    GameObject previewFormation;
    Formations formations;
    formationType[] activeFormationSet;

    public float previewMoveDelay = .1f;
    /// <summary>
    /// Index into activeFormationSet of the shape now previewed; it starts at 0, matching the
    /// preview that Start loads.
    /// </summary>
    int currentTypeIndex;
    float moveTimer;

    public GameObject ActiveFormation { get { return activeFormation; } }
    public Formations Formations { get { return formations; } }

    
    void Awake()
    {
        skydiverManager = FindObjectOfType<SkydiverManager>();
        if (skydiverManager == null)
            Debug.LogError("No SkydiverManager found!");

        formations = new Formations();
        formations.LoadFormations();
        GetActiveFormationSet();
    }
    private void Start()
    {
        LoadPreview(activeFormationSet[0]);
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            SceneManager.LoadScene("Menu");

        if(Input.GetButtonDown("Previous"))
        {
            LoadPreview(GetFormation(false));
        }
        if (Input.GetButtonDown("Next"))
        {
            LoadPreview(GetFormation(true));
        }
        if (Input.GetButtonDown("Commit"))
        {
            UpdateFormation();
        }

        if (previewFormation == null)
            return;

        Vector3 previewPos = previewFormation.transform.position;

        if(moveTimer > 0)
        {
            moveTimer -= Time.deltaTime;
            // Clamping lands the timer on exactly 0 once it drops below zero, which the equality
            // test next relies on; a negative timer would never pass that test.
            moveTimer = Mathf.Clamp01(moveTimer);
        }

        // Each axis is checked separately against the same position, so holding two directions
        // moves one step diagonally.
        if (moveTimer == 0f)
        {
            if (Input.GetAxis("Vertical") > 0f)
            {
                previewPos.z += 1;
                previewFormation.transform.position = previewPos;
                moveTimer = previewMoveDelay;
            }
            if (Input.GetAxis("Vertical") < 0f)
            {
                previewPos.z -= 1;
                previewFormation.transform.position = previewPos;
                moveTimer = previewMoveDelay;
            }
            if (Input.GetAxis("Horizontal") < 0f)
            {
                previewPos.x -= 1;
                previewFormation.transform.position = previewPos;
                moveTimer = previewMoveDelay;
            }
            if (Input.GetAxis("Horizontal") > 0f)
            {
                previewPos.x += 1;
                previewFormation.transform.position = previewPos;
                moveTimer = previewMoveDelay;
            }
        }
    }

    formationType GetFormation(bool forward)
    {
        // Wraps at both ends: with six shapes, stepping forward from 5 gives 0 and stepping back
        // from 0 gives 5.
        currentTypeIndex = forward ? currentTypeIndex += 1 : currentTypeIndex -= 1;

        if(currentTypeIndex > activeFormationSet.Length-1)
        {
            currentTypeIndex = 0;
        }
        else if(currentTypeIndex < 0)
        {
            currentTypeIndex = activeFormationSet.Length-1;
        }
        print(currentTypeIndex);
        return activeFormationSet[currentTypeIndex];
    }
    void GetActiveFormationSet()
    {
        activeFormationSet = formations.formations9;
    }
    void LoadPreview(formationType type)
    {
        // The new shape keeps the old preview's position, so switching shapes doesn't undo
        // placement; the first preview sits at the origin.
        Vector3 currentPos = Vector3.zero;
        if (previewFormation != null)
        {
            currentPos = previewFormation.transform.position;
            Destroy(previewFormation);
        }

        previewFormation = Instantiate(formations.GetFormation(type));
        previewFormation.transform.position = currentPos;
    }

    void UpdateFormation()
    {
        // The committed formation is a copy, so later preview moves don't shift the divers'
        // targets. It replaces the copy of the commit before.
        if (activeFormation != null)
            Destroy(activeFormation);
        activeFormation = Instantiate(previewFormation);
        activeFormation.transform.position = previewFormation.transform.position;

        // Child i of the formation becomes diver i's target, so child order decides which diver
        // flies where.
        for (int i = 0; i < activeFormation.transform.childCount; i++)
        {
            skydiverManager.Skydivers[i].TargetTransform = activeFormation.transform.GetChild(i).transform;
        }

        // Once hidden, the copy is not drawn, yet its child transforms still serve as targets and
        // its position is what obstacles compare against.
        activeFormation.SetActive(false);
    }
}
