/*
 * Shows an icon for the current game speed and advances the speed on click; the GameController
 * speed-change event then swaps the icon.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_GameSpeed : MonoBehaviour, IPointerClickHandler
{
    public Image SpeedImage;
    public Sprite SpeedImage_1;
    public Sprite SpeedImage_2;
    public Sprite SpeedImage_3;

    void Awake()
    {
        GameController.OnGameSpeedChange += UpdateImage;
        // Set once in Awake so the icon is right before any speed change, which requires
        // GameController.Instance to exist already.
        UpdateImage();
    }

    void OnDestroy()
    {
        GameController.OnGameSpeedChange -= UpdateImage;
    }

    void UpdateImage()
    {
        // Speeds 1, 5 and 30 map to the three sprites; any other value falls back to the first
        // sprite.
        if (GameController.Instance.GameSpeed == 1)
        {
            SpeedImage.sprite = SpeedImage_1;
        }
        else if (GameController.Instance.GameSpeed == 5)
        {
            SpeedImage.sprite = SpeedImage_2;
        }
        else if (GameController.Instance.GameSpeed == 30)
        {
            SpeedImage.sprite = SpeedImage_3;
        }
        else
        {
            SpeedImage.sprite = SpeedImage_1;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        GameController.Instance.nextGameSpeed();
    }
}
