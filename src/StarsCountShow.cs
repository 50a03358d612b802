/*
 * Shows in a child Text the sum of stars across the level data of the chosen world, recomputed on
 * Start and on every enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarsCountShow : MonoBehaviour {

    public LevelsWorlds world;

	void Start () {
        Show();
    }

   

    void Show()
    {
        // Uses the first Text found on this object or its children.
        Text t = GetComponentInChildren<Text>();
        int count = 0;
        
        // The simple world also adds the stars from sQuestLevelsData; a world other than simple,
        // underwater or space leaves the count at 0.
        if(world == LevelsWorlds.simple)
        {
            for (int i = 0; i < PlayerData.levelsData.Length; i++)
            {
                count += PlayerData.levelsData[i].stars;
            }
            for (int i = 0; i < PlayerData.sQuestLevelsData.Length; i++)
            {
                count += PlayerData.sQuestLevelsData[i].stars;
            }
        }
        if (world == LevelsWorlds.underwater)
        {
            for (int i = 0; i < PlayerData.underwaterLevelsData.Length; i++)
            {
                count += PlayerData.underwaterLevelsData[i].stars;
            }
        }
        if (world == LevelsWorlds.space)
        {
            for (int i = 0; i < PlayerData.spaceLevelsData.Length; i++)
            {
                count += PlayerData.spaceLevelsData[i].stars;
            }
        }
        t.text = count.ToString();
    }

    private void OnEnable()
    {
        Show();
    }
}
