/*
 * Plays the intro slides in order, one every ten seconds. Each slide slides left until its local x
 * reaches 0 and then stops.
 */
using UnityEngine;

public class IntroBG : MonoBehaviour
{
    [SerializeField]
    private Transform[] BGImages;

    private float timeUntilSlideChange;
    private int slideNo;
    private bool movingSlide;

    private float slideMoveSpeed = 5.0f;
    private float timeBetweenSlides = 10.0f;

    // Start is called before the first frame update
    void Start()
    {
        timeUntilSlideChange = timeBetweenSlides;
    }

    // Update is called once per frame
    void Update()
    {
        // Counting stops after the last slide. The timer restarts as soon as a move begins, so the
        // ten seconds include the move time.
        if (slideNo < BGImages.Length)
        {
            timeUntilSlideChange -= Time.deltaTime;

            if (timeUntilSlideChange <= 0)
            {
                timeUntilSlideChange = timeBetweenSlides;
                movingSlide = true;
            }
        }

        if (movingSlide)
        {
            var currImage = BGImages[slideNo];
            currImage.Translate(Vector3.right * -slideMoveSpeed * Time.deltaTime);

            // At 5 units per second, the slide can overshoot past 0 within a single frame, so it
            // is snapped back to exactly 0 before the next slide is chosen.
            if (currImage.localPosition.x < 0)
            {
                currImage.localPosition = new Vector3(0, currImage.localPosition.y, currImage.localPosition.z);

                movingSlide = false;
                ++slideNo;
            }
        }
    }
}
