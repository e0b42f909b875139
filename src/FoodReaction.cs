/*
 * Makes a pony react to the one shared food item. While the pony is idle, has satiety of 6 or less
 * and is within 5 units of the food, its eyes enlarge and track the food and its hands swing back
 * and forth. Otherwise the eyes ease back to normal size.
 */
using UnityEngine;

public class FoodReaction : MonoBehaviour {

    /// <summary>
    /// Static, so every FoodReaction reads the same food, and setting it to null turns the reaction
    /// off for all ponies.
    /// </summary>
    public static Assets.Scripts.Items.Food food;

    private Ponies.Pony pony;
    private Ponies.Appearance.Eyes eyes;

    private int counter = 0;
    private float eyesTargScale = 1.0f;
    private int rotationDir = 1;

    void Start()
    {
        pony = GetComponent<Ponies.Pony>();
    }

    void Update()
    {
        if (pony.ponyData.state == Ponies.State.Idle && (int)pony.ponyData.Satiety <= 6 && food != null)
        {
            var dir = (food.transform.position - pony.body.transform.position);
            if (dir.magnitude < 5.0f)
            {
                
                GrowingEyes();
                pony.eyes.LookAtNow((food.transform.position - pony.body.transform.position).normalized);

                // Post-increment: the swing fires when counter already holds 11, so the hands flip
                // direction every 12th qualifying frame, then counter restarts at 0.
                if (counter++ > 10)
                {
                    rotationDir *= -1;
                    pony.body.handsMovingTimersAreLocked = true;

                    pony.body.MoveLeftHand(1000 * rotationDir);
                    pony.body.MoveRightHand(1000 * rotationDir);
                    counter = 0;
                }
            }
            else
            {
                NormalizeEyes();
            }
        }
        else
            NormalizeEyes();

        // Runs every frame whatever branch was taken, so the scale eases toward eyesTargScale with
        // factor 8 * deltaTime instead of jumping.
        for (int i = 0; i < pony.body.eyes.Length; ++i)
        {
            pony.body.eyes[i].transform.localScale = Vector3.Lerp(pony.body.eyes[i].transform.localScale, Vector3.one * eyesTargScale, 8.0f * Time.deltaTime);
        }
    }

    public void GrowingEyes()
    {
        
        eyesTargScale = 1.25f;
    }

    public void NormalizeEyes()
    {
        
        eyesTargScale = 1.0f;
    }

    
}
