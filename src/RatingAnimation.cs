/*
 * Loops a rating animation on four star images. All four turn black, then one turns yellow every
 * 0.25 seconds from Star2 to Star5, and 0.25 seconds after the last one the cycle restarts, so one
 * pass lasts 1.25 seconds. The chain runs through Invoke by method name, so each name string must
 * match its method.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatingAnimation : MonoBehaviour {

    public Image Star2;
    public Image Star3;
    public Image Star4;
    public Image Star5;

    public Sprite Star_Black;
    public Sprite Star_Yellow;

    float AnimationDuration = 0.25f;

    // Use this for initialization
    void Start()
    {
        StartAnimation();
    }

    void StartAnimation()
    {
        Star2.sprite = Star_Black;
        Star3.sprite = Star_Black;
        Star4.sprite = Star_Black;
        Star5.sprite = Star_Black;
      
        Invoke("ActivateStar_2", AnimationDuration);
    }

    void ActivateStar_2()
    {
     
        Star2.sprite = Star_Yellow;
        Invoke("ActivateStar_3", AnimationDuration);
    }

    void ActivateStar_3()
    {
        
        Star3.sprite = Star_Yellow;
        Invoke("ActivateStar_4", AnimationDuration);
    }

    void ActivateStar_4()
    {
      
        Star4.sprite = Star_Yellow;
        Invoke("ActivateStar_5", AnimationDuration);
    }

    void ActivateStar_5()
    {
       
        Star5.sprite = Star_Yellow;
        Invoke("StartAnimation", AnimationDuration);
        
    }

}
