/*
 * Shows the car for its color id on the attached CarOnUI whenever the object is enabled with
 * autoInit set.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarCollectContent : MonoBehaviour
{
    public CarColorEnum id;
    public CarOnUI carOnUI;

    public Text textName;
    public Text textAmountGem;
    public Text textAmountCoin;

    public bool autoInit;

    private void OnEnable()
    {
        if (autoInit)
        {
            carOnUI.ShowCar(id);
        }
    }
}
