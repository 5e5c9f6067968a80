/*
 * Rocks a level building preview back and forth around a sphere anchor, easing toward plus or
 * minus 15 degrees and switching direction every three seconds. It also shows only the chosen
 * building.
 */
using UnityEngine;

public class LevelBuildingSpin : MonoBehaviour
{
    private const float timeBetweenSpin = 3.0f;

    [SerializeField]
    private GameObject[] levelBuildingObjs;
    private int activeBuilding;

    private GameObject lvlBldgAnchor;

    private float spinTimer;
    private float rotSmooth = 1.0f;
    private float spinAmount = 15.0f;

    // Start is called before the first frame update
    void Start()
    {
        lvlBldgAnchor = GameObject.Find("LevelCanvas/LevelBuilding/Sphere");

        lvlBldgAnchor.transform.rotation = Quaternion.Euler(0, 15, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // spinTimer starts at 0, so the first frame flips the target to -15 while the anchor
        // starts at 15, and the swing begins at once.
        spinTimer -= Time.deltaTime;

        if (spinTimer < 0)
        {
            spinTimer = timeBetweenSpin;
            spinAmount = -spinAmount;
        }

        var rotTo = Quaternion.Euler(0f, spinAmount, 0f);

        // Each frame covers about rotSmooth times deltaTime of the remaining angle, roughly 1.7
        // percent at 60 fps. The anchor therefore eases toward the target and does not fully reach
        // it before the target flips again.
        lvlBldgAnchor.transform.rotation = Quaternion.Slerp(lvlBldgAnchor.transform.rotation, rotTo, rotSmooth * Time.deltaTime);
    }

    /// <summary>
    /// An index outside the array matches no element, so every building is hidden.
    /// </summary>
    public void setActiveBuilding(int building)
    {
        for(int i = 0; i < levelBuildingObjs.Length; i++)
        {
            levelBuildingObjs[i].SetActive(i == building);
        }

        activeBuilding = building;
    }
}
