/*
 * Offers the car at index 3 of the saved bought-cars list and sells it. Enabling reveals GO once
 * per losing trigger while that car is unowned, shows the store price or a fallback, and wires the
 * buy button. Both purchase paths end in MEGAPACK, which marks the car owned, saves the game and
 * flags a purchase for review.
 */
using Lorvizo.DebugModule.DebugWindows;
using UnityEngine;
using UnityEngine.UI;

public class ForDragonLimited : MonoBehaviour {
    public Text price;
    public Button buy;
    public GameObject GO;

    void OnEnable() {
        if (!ProgressManager.instance.game.boughtCars[3]) {
            if (ProgressManager.instance.game.loseBoss || ProgressManager.instance.game.losePodryad == 3) {
                GO.SetActive(true);
                // Clearing both triggers means the offer is revealed once per trigger.
                ProgressManager.instance.game.loseBoss = false;
                ProgressManager.instance.game.losePodryad = 0;
            }
        }
        InAppSettings.Purchases type = InAppSettings.Purchases.CarDragon;
        string standPrice = "$3.99";
        price.text = InAppManager.instance.GetPrice(type) ?? standPrice;
        // Removing first leaves a single listener, since this runs on every enable.
        buy.onClick.RemoveListener(buyClic);
        buy.onClick.AddListener(buyClic);
    }

    void buyClic() {
        if (Lorvizo.DebugModule.DebugFacade.isDebug) {
                ModalWindow.instance.Show("Debug buy MEGAPACK ", new ButtonInfo("Buy", () => {
                    MEGAPACK();
                }));
        } else {
            InAppManager.instance.Purchase(InAppSettings.Purchases.CarDragon, () => {
                MEGAPACK();
            });
        }
            
    }


    void MEGAPACK() {

        ProgressManager.instance.game.boughtCars[3] = true;
        ProgressManager.instance.Save(ProgressManager.SaveType.Game);

        // Review is read into a local, changed and assigned back so the flag is stored on
        // ProgressManager.
        ProgressManager.Review review = ProgressManager.instance.review;
        review.atLeastOnePurchase = true;
        ProgressManager.instance.review = review;
    }
}
