/*
 * Shows a purchase overlay for one store object. The object ID and an optional success callback
 * arrive in the focus arguments, Refresh turns on the matching product overlay and sets the cost
 * label, and a click opens the Loader screen to run the purchase. Refresh also runs whenever the
 * store raises OnCacheIAP. If IAP data isn't cached on focus, a four-second timeout removes the
 * screen and opens CheckConnection. InPurchase blocks repeat clicks until the loader's callback
 * returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;





/// <summary>
/// Wraps an Action so it can travel through the untyped focus arguments; a null callback makes
/// Invoke do nothing.
/// </summary>
public class DelegateHolder<T>
{
    Action<T> callback;
    public DelegateHolder(Action<T> callback)
    {
        this.callback = callback;
    }
    public void Invoke(T value)
    {
        if(callback != null)
            callback.Invoke(value);
    }
}
public class LoadPurchaseOverlay : ScreenComponent
{
    public List<ProductHolder> Products = new List<ProductHolder>();
    [Serializable]
    public class ProductHolder
    {
        public StoreDefinitions.ProductType PT;
        public GameObject Overlay;
    }
    public UILabel CostLabel;

    public GameObject IAPLoaded;
    public GameObject IAPNotLoaded;
    public GameObject PurchaseButton;

    int ObjID;
    DelegateHolder<bool> successCallback;

    void Awake()
    {
        NotifyEvents.Create(PurchaseButton, "LongButton").OnClickEvent += OnClickINT;
        // Refresh is subscribed for the component's whole life, so it can fire while the overlay
        // is hidden, which is why Refresh returns early when the root is inactive.
        Store.OnCacheIAP += Refresh;
    }

    public override void OnFocus(IDictionary args)
    {

        if (args.Contains("OBJ"))
        {
            // Without an OBJ key the ObjID from an earlier focus is kept.
            ObjID = (int)args["OBJ"];
        }
        if (args.Contains("SuccessCallback"))
        {
            successCallback = (DelegateHolder<bool>)args["SuccessCallback"];
            
        }
        else
        {
            // Cleared so that a callback from an earlier focus can't fire after a later purchase.
            successCallback = null;
        }
        //Set overlay and cost
        Refresh();
        IAPLoaded.SetActive(Store.isIAPCached);
        IAPNotLoaded.SetActive(!Store.isIAPCached);
        
        
        if (!Store.isIAPCached)
        {
            // Four seconds to receive the cached IAP data before OnUpdate gives up and opens
            // CheckConnection; zero turns the countdown off.
            Timeout = 4f;
        }
        else
        {
            Timeout = 0f;
        }
    }


    void Refresh()
    {
        if (!transform.root.gameObject.activeInHierarchy)
            return;
        StoreObj storeObj = Store.GetObject(ObjID);
        for (int i = 0; i < Products.Count; i++)
        {
            // Overlays are matched by comparing the product enum, cast to int, with the store
            // object's GameEnumType.
            if ((int)Products[i].PT == storeObj.GameEnumType)
            {
                Products[i].Overlay.SetActive(true);
                if (Store.isIAPCached)
                {
                    CostLabel.text = Store.GetCurrencyAmount(storeObj.GameID);
                }
                else
                {
                    CostLabel.text = "loading...";
                }
            }
            else if(Products[i].Overlay)
            {
                Products[i].Overlay.SetActive(false);
            }
        }
    }

    bool InPurchase = false;
    void OnClickINT()
    {
        if (InPurchase)
        {
            return;
        }
        if (Store.CanPurchase(ObjID))
        {
            InPurchase = true;
            ScreenManager.DisableButtonsOn(gameObject, true);
            Console.Log("Beginning Purchase");
            //Spawn in the loader (misc, loading, purchase)
            //Tell the IAP System to purchase our item
            IDictionary args = new Hashtable();
            args.Add("ID", ObjID);
            // The loader reports the purchase result through CallBack; this screen's buttons stay
            // disabled and InPurchase stays set until then.
            args.Add("CB", new Action<bool>(CallBack));
            ScreenManager.AddScreen("Loader",args);
        }
        else
        {
            Console.Log("Unable to purchase....Editor?");
        }
    }

    void CallBack(bool success)
    {
        ScreenManager.EnableButtonsOn(gameObject, true);
        InPurchase = false;
        if (success)
        {
            // Only success closes the overlay and fires the caller's callback; on failure the
            // buttons are re-enabled so the user can try again.
            ScreenManager.RemoveScreen(transform.root.gameObject, null, true);
            if (successCallback != null)
                successCallback.Invoke(true);
           
        }
    }

    float Timeout = 0f;

    public override void OnUpdate()
    {
        if(Timeout > 0f)
        {
            Timeout -= Time.deltaTime;
            // Once Timeout drops below zero the outer check fails on later frames, so the removal
            // is requested at most once per countdown.
            if (Timeout < 0f && !Store.isIAPCached)
            {
                ScreenManager.RemoveScreen(gameObject, (def) =>
                {
                    ScreenManager.AddScreen("CheckConnection");
                }, true);
            }
        }
        base.OnUpdate();
    }
}
