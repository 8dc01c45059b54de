/*
 * Loads the shop window scene additively, attaches a ShopWindowModel to its view, and draws two
 * buttons that open the coins and fuel panels through that model.
 */
using UnityEngine;
using System.Collections;

public class mockLogicShop : MonoBehaviour
{
    private ShopWindowModel model;

    private IEnumerator Start()
    {
        Application.LoadLevelAdditive("ShopCanvasWindow");
        // Waits one frame so the additively loaded scene's objects exist before FindObjectOfType
        // searches for the view.
        yield return 0;
        var view = GameObject.FindObjectOfType<ShopWindowView>().gameObject;
        var iview = (IShopWindowView)view.GetComponent(typeof(IShopWindowView));
        model = new ShopWindowModel(iview);
    }

    private void OnGUI()
    {
        if (GUI.Button(new Rect(10, 10, 80, 50), "getCoins"))
            ShowCoinsPanel();

        if (GUI.Button(new Rect(100, 10, 80, 50), "getFuel"))
            ShowFuelPanel();
    }

    private void ShowCoinsPanel()
    {
        model.ShowCoins();
    }

    private void ShowFuelPanel()
    {
        model.ShowFuel();
    }
}
