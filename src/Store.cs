using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Store : holds every store object and currency, and runs purchases with in-game currency or through Unity IAP.
/// Errors are reported through OnError, successful purchases through OnSuccess.
/// </summary>
public class Store
{
    /// <summary>
    /// True once any object has subscribed to currency state changes
    /// </summary>
    private static bool CurrencySubscriptionSet = false;

    /// <summary>
    /// True once LoadStore has been called
    /// </summary>
    private static bool IsObjectsLoaded = false;

    /// <summary>
    /// True while an IAP purchase is waiting for its result
    /// </summary>
    private static bool IsRunning = false;

    /// <summary>
    /// Updated by any system that ends with an Error
    /// </summary>
    private static int LastError = -1;

    /// <summary>
    /// General Lookup Table for All Store Objects that are defined within the Store
    /// </summary>
    private static Dictionary<int, StoreObj> LookUp = new Dictionary<int, StoreObj>();

    /// <summary>
    /// General Lookup Table for All Currencies Types that are defined within the Store
    /// </summary>
    private static Dictionary<int, Currency> CurrencyLookUp = new Dictionary<int, Currency>();

    /// <summary>
    /// Internal Lookup to Store subscribed Objects to Currency Type
    /// </summary>
    private static Dictionary<int, List<StateChangeObj>> StoreObjectCurrencyDependancy = new Dictionary<int, List<StateChangeObj>>();

    /// <summary>
    /// If a Purchase is running this Action will return the result of the purchase!
    /// </summary>
    private static Action<bool, int> LastSuccessAction = null;

    /// <summary>
    /// Store object of the IAP purchase that is currently running
    /// </summary>
    private static StoreObj AttemptingToBuy = null;

    /// <summary>
    /// Subscribe to this to receive updates when Errors within the store occur
    /// </summary>
    public static Action<StoreError, object> OnError;

    /// <summary>
    /// Subscribe to this to receive updates when purchases were successfull within store
    /// </summary>
    public static Action<StoreObj> OnSuccess;

    /// <summary>
    /// Subscribe to this to receive updates when purchases were successfull within store
    /// This is to be used for analytics
    /// </summary>
    public static Action<StoreObj> OnSuccessAnalytics;

    /// <summary>
    /// If IAP is successfully initlized this Action will be called ONCE then set to null
    /// </summary>
    public static Action OnCacheIAP;

    /// <summary>
    /// If Set to TRUE Store will not charge you for money purchases (used for debugging only)
    /// </summary>
    public static bool FreeLoot = false;

    /// <summary>
    /// returns if the IAP is successfully cached 
    /// </summary>
    public static bool isIAPCached
    {
        get
        {
            // Becomes true only in OnInitialized and is never reset.
            return CachedIAP;
        }
    }

    /// <summary>
    /// Internal to store if the IAP has been cached Successfully
    /// </summary>
    private static bool CachedIAP = false;

    /// <summary>
    /// Internal Helper to Manage unity IAP
    /// </summary>
    private static StoreHelper sHelper;

    /// <summary>
    /// Internal helper to TRACK IAP
    /// </summary>
    private static StoreHelper storeHelper
    {
        get
        {
            if (sHelper == null)
            {
                // Created lazily on first use. It calls the Unity API, so the first access must
                // come from the main thread.
                sHelper = new GameObject("StoreHelper").AddComponent<StoreHelper>();

                // Kept across scene loads because it is the Unity IAP listener and holds the
                // controller.
                GameObject.DontDestroyOnLoad(sHelper.gameObject);
            }

            return sHelper;
        }
    }

    /// <summary>
    /// Static Constructor, does mostly null checking
    /// </summary>
    static Store()
    {
        //Make sure there is always a subscriber to OnError to update LastError!
        OnError += (e, obj) => { SetLastError(e, obj); };

        //Ceate a default money Currency
        AddCurrency(new Currency[] { new Currency() { CurrencyID = (int)StoreDefinitions.CurrencyType.Money, CurrencyName = "Money" } });
    }

    /// <summary>
    /// Callback if error occurs for OnError
    /// </summary>
    /// <param name="e"></param>
    /// <param name="obj"></param>
    private static void SetLastError(StoreError e, object obj)
    {
        // This handler is added in the static constructor, so it runs before every other OnError
        // subscriber and LastError is current when they run.
        LastError = (int)e;
        // obj.ToString() needs a non-null payload on every OnError raise.
        Debug.LogError(obj.ToString());
    }

    /// <summary>
    /// Load the Store with items, items mandated by the list
    /// </summary>
    /// <param name="Objects"></param>
    public static void LoadStore(List<StoreObj> Objects)
    {
        // Duplicate GameIDs raise a setup error, and the object already in the table stays.
        foreach (StoreObj obj in Objects)
        {
            if (LookUp.ContainsKey(obj.GameID))
            {
                OnError(StoreError.SetUpError, "Error adding store object : multiple Ids found : " + obj.GameID);
                continue;
            }

            LookUp.Add(obj.GameID, obj);
        }
        // Set even when some objects were rejected. Repeated calls add to the existing table.
        IsObjectsLoaded = true;

        // Unity IAP is started once, with the money items that have an identifier; its
        // OnInitialized caches them and their prices.
        if (!CachedIAP)
        {
            UnityEngine.Purchasing.ConfigurationBuilder builder = UnityEngine.Purchasing.ConfigurationBuilder.Instance(UnityEngine.Purchasing.StandardPurchasingModule.Instance());
            foreach (StoreObj obj in LookUp.Values)
            {
                // CurrencyID -1 is Money. Only money items with an identifier are registered with
                // Unity IAP, as consumables.
                if (obj.CurrencyID == -1 && !string.IsNullOrEmpty(obj.Identifier))
                {
                    builder.AddProduct(obj.Identifier, UnityEngine.Purchasing.ProductType.Consumable);
                }
            }
            // Initialization is asynchronous. OnInitialized or OnInitializeFailed reports later,
            // so HasProduct is false until then.
            UnityEngine.Purchasing.UnityPurchasing.Initialize(storeHelper, builder);
        }
    }

    /// <summary>
    /// Attempt to purchase the StoreObj
    /// Will Return LastError == -2 if purchase is ran but purchase is not Finished (has to wait for internet response)
    /// </summary>
    /// <param name="GameId">Store Object GameID</param>
    /// <returns></returns>
    public static int Purchase(int GameId)
    {
        // Finished is invoked without a null check, so an empty callback is passed here.
        return Purchase(GameId, (x, y) => { });
    }

    /// <summary>
    /// Attempt to purchase the StoreObj
    /// Will Return LastError == -2 if purchase is ran but purchase is not Finished (has to wait for internet response)
    /// </summary>
    /// <param name="GameID">Store Object GameID</param>
    /// <param name="Finished">Success State and last error incase of errors</param>
    /// <returns></returns>
    public static int Purchase(int GameID, Action<bool, int> Finished)
    {

        // Stored before the checks so the IAP handlers can answer this caller once Unity IAP
        // reports back.
        LastSuccessAction = Finished;
        // Reset so the checks start from "no error". PrePurchaseChecks treats any LastError other
        // than -1 as a failure.
        LastError = -1;

        // Setup checks run before the running test, so a bad id reports its own error even while
        // an IAP purchase is pending.
        if (PrePurchaseChecks(GameID))
        {
            Finished(false, LastError);
            return LastError;
        }

        // Only one IAP purchase may be in flight. PurchaseCallback, OnPurchaseFailed or an early
        // error in RunPurchase clears the flag.
        if (IsRunning)
        {
            OnError(StoreError.GeneralError, "Trying to purchase while a purchase is running!");
            Finished(false, LastError);
            return LastError;
        }

        try
        {
            // Exceptions here, including ones thrown by OnSuccess subscribers, are raised as
            // SystemException with the exception as payload.
            RunPurchase(GameID);
        }
        catch (Exception e)
        {
            OnError(StoreError.SystemException, e);
        }

        // -2 means Unity IAP now owns the outcome. PurchaseCallback or OnPurchaseFailed invokes
        // LastSuccessAction later, so it is not called here.
        if (LastError == -2)
        {
            return LastError;
        }
        else if (LastError <= -1)
        {
            // Only -1 and below count as success. Any other code raised during RunPurchase reaches
            // the callback as false.
            LastSuccessAction(true, LastError);
        }
        else
        {
            LastSuccessAction(false, LastError);
        }

        return LastError;
    }

    /// <summary>
    /// Adds a currency that the store can use
    /// </summary>
    /// <param name="cl"></param>
    public static void AddCurrency(params Currency[] cl)
    {
        foreach (Currency cu in cl)
        {
            if (CurrencyLookUp.ContainsKey(cu.CurrencyID))
            {
                OnError(StoreError.SetUpError, "Unable to add currency: " + cu.CurrencyID + " : ID already exists");
                // Returns on the first duplicate, so later currencies in the same call are not
                // added.
                return;
            }

            CurrencyLookUp.Add(cu.CurrencyID, cu);
        }
    }
  
  
    /// <summary>
    /// Returns the currency with this id, or an "Unknown" currency that always holds 0
    /// </summary>
    public static Currency GetCurrency(int CurrencyID)
    {
        if (CurrencyLookUp.ContainsKey(CurrencyID))
        {
            return CurrencyLookUp[CurrencyID];
        }
        else
        {
           // Returns a new object on each call that is never added to CurrencyLookUp; its Set
           // discards writes.
           return  new Currency() { CurrencyName = "Unknown", Retrieval = () => { return 0; }, Set = x => { } };
        }
    }

    /// <summary>
    /// Returns the Store Object associated with the ID
    /// The store obj contains the enums Type and amount
    /// </summary>
    /// <param name="StoreID"></param>
    /// <returns></returns>
    public static StoreObj GetStoreObject(int StoreID)
    {
        if (LookUp.ContainsKey(StoreID))
        {
            return LookUp[StoreID];
        }

        return null;
    }

    /// <summary>
    /// Slim version of purchase that can be called to determine if a purchase can happen without charging the player
    /// </summary>
    /// <param name="StoreID"></param>
    /// <returns></returns>
    public static bool CanPurchase(int StoreID)
    {
        LastError = -1;

        if (PrePurchaseChecks(StoreID))
        {
            return false;
        }

        string ident = GetObject(StoreID).Identifier;

        // The id exists here, because PrePurchaseChecks raises an error for a missing one.
        if (LookUp[StoreID].CurrencyID == -1)
        {
            // Money items only need their product loaded in Unity IAP; Cost is not compared.
            return storeHelper.HasProduct(ident);
        }

        return InternalCanPurchase(StoreID);
    }

    /// <summary>
    /// Subscribe for State change to this Store Item
    /// When the Store Added to pool State change aka the user get more currency
    /// the subscribed callback is called with true or false for can purchase [based on that currency type]
    /// </summary>
    /// <param name="storeObj"></param>
    /// <param name="StateChange"></param>
    /// <returns></returns>
    public static int SubscribeCurrencyCallback(int storeObj, Action<bool> StateChange)
    {
        LastError = -1;

        if (!LookUp.ContainsKey(storeObj))
        {
            OnError(StoreError.SetUpError, "Store item with id " + storeObj + " does not exist!");
        }
        else
        {
            StoreObj obj = LookUp[storeObj];

            if (!CurrencyLookUp.ContainsKey(obj.CurrencyID))
            {
                OnError(StoreError.SetUpError, "Currency with id " + obj.CurrencyID + " does not exist!");
            }
        }

        if (LastError != -1)
        {
            return LastError;
        }

        // From now on currency purchases go through BridgeCurrencyUpdate so subscribers see each
        // change.
        CurrencySubscriptionSet = true;

        StoreObj o2 = LookUp[storeObj];

        if (!StoreObjectCurrencyDependancy.ContainsKey(o2.CurrencyID))
        {
            StoreObjectCurrencyDependancy.Add(o2.CurrencyID, new List<StateChangeObj>() { new StateChangeObj() { Callback = StateChange, StoreObj = storeObj } });
            return LastError;
        }

        // There is one entry per store object; further callbacks for it are combined into its
        // delegate.
        foreach (StateChangeObj obj in StoreObjectCurrencyDependancy[o2.CurrencyID])
        {
            if (obj.StoreObj == storeObj)
            {
                obj.Callback += StateChange;
                return LastError;
            }
        }

        StoreObjectCurrencyDependancy[o2.CurrencyID].Add(new StateChangeObj() { StoreObj = storeObj, Callback = StateChange });

        return LastError;
    }

    /// <summary>
    /// Removes the subscription to Store update
    /// </summary>
    /// <param name="storeObj"></param>
    /// <param name="StateChange"></param>
    /// <returns></returns>
    public static int UnSubscribeCurrencyCallback(int storeObj, Action<bool> StateChange)
    {
        LastError = -1;

        if (!LookUp.ContainsKey(storeObj))
        {
            OnError(StoreError.SetUpError, "Store item with id " + storeObj + " does not exist!");
        }
        else
        {
            StoreObj obj = LookUp[storeObj];

            if (!CurrencyLookUp.ContainsKey(obj.CurrencyID))
            {
                OnError(StoreError.SetUpError, "Currency with id " + obj.CurrencyID + " does not exist!");
            }
        }

        if (LastError != -1)
        {
            return LastError;
        }

        StoreObj o2 = LookUp[storeObj];

        if (!StoreObjectCurrencyDependancy.ContainsKey(o2.CurrencyID))
        {
            OnError(StoreError.SetUpError, "Lookup for Currency id " + o2.CurrencyID + " does not exist!");
        }

        // This second check is needed because the loop below indexes the dictionary directly.
        if (LastError != -1)
        {
            return LastError;
        }

        foreach (StateChangeObj obj in StoreObjectCurrencyDependancy[o2.CurrencyID])
        {
            if (obj.StoreObj == storeObj)
            {
                obj.Callback -= StateChange;
                return LastError;
            }
        }

        return LastError;
    }

    /// <summary>
    /// This call MUST be called directly after the currency value is saved!
    /// Changes the value of the currency
    /// </summary>
    /// <param name="Currencyid"></param>
    /// <param name="value"></param>
    public static int BridgeCurrencyUpdate(int Currencyid, int value)
    {
        LastError = -1;

        if (!CurrencyLookUp.ContainsKey(Currencyid))
        {
            OnError(StoreError.SetUpError, "Curreny with id : " + Currencyid + " does not exist to bridge with!");
            return LastError;
        }

        Currency curr = CurrencyLookUp[Currencyid];

        // This currency must have a subscriber list; the dictionary indexer throws
        // KeyNotFoundException for one that has none.
        List<StateChangeObj> observers = StoreObjectCurrencyDependancy[Currencyid];

        bool[] cached = new bool[observers.Count];

        // The old value is read through Retrieval, so the stored value must not yet hold the new
        // amount when this is called. Set below writes it.
        int CurrentBeforeUpdate = curr.Retrieval();

        for (int i = 0; i < observers.Count; i++)
        {
            cached[i] = InternalCanPurchaseWithAmount(observers[i].StoreObj, CurrentBeforeUpdate);
        }

        curr.Set(value);

        for (int i = 0; i < observers.Count; i++)
        {
            bool res = InternalCanPurchaseWithAmount(observers[i].StoreObj, value);

            // Callbacks fire only when affordability flips. With cost 50, going from 60 to 40
            // flips true to false and fires; going from 60 to 55 fires nothing.
            if (cached[i] != res)
            {
                observers[i].Callback(res);
            }
        }

        return LastError;
    }

    /// <summary>
    /// Internal check for if the Store Object can be purchased with this currency : uses store definition
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    private static bool InternalCanPurchase(int ID)
    {
        int LookUpCurrency = CurrencyLookUp[LookUp[ID].CurrencyID].Retrieval();

        return InternalCanPurchaseWithAmount(ID, LookUpCurrency);
    }

    /// <summary>
    /// Internal Check for if the Store Object costs no more than the given amount
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    private static bool InternalCanPurchaseWithAmount(int ID, int currentCurrency)
    {
        StoreObj obj = LookUp[ID];

        // An equal cost counts as affordable: a cost of 10 with 10 held returns true.
        return obj.Cost <= currentCurrency;
    }

    /// <summary>
    /// Internal Check for if the Store can even try to do a purchase
    /// Returns true if an error was raised
    /// </summary>
    /// <param name="GameId"></param>
    /// <returns></returns>
    private static bool PrePurchaseChecks(int GameId)
    {
        // The checks do not stop at the first failure. Each raise overwrites LastError, so the
        // last failing check sets the code.
        if (OnSuccess == null)
        {
            OnError(StoreError.SetUpError, "OnSuccess must be subscribed to in order for the store to function!");
        }

        if (!IsObjectsLoaded)
        {
            OnError(StoreError.SetUpError, "Load Store has to be called before any purchases can be made!");
        }

        if (!LookUp.ContainsKey(GameId))
        {
            OnError(StoreError.SetUpError, "Store does not contain Item with ID:" + GameId);
        }
        else if (!CurrencyLookUp.ContainsKey(LookUp[GameId].CurrencyID) && LookUp[GameId].CurrencyID != -1)
        {
            OnError(StoreError.GeneralError, "Currency of type " + LookUp[GameId].CurrencyID + " does not exist!");
        }
        else if (LookUp[GameId].CurrencyID == -1 && LookUp[GameId].Identifier == string.Empty)
        {
            OnError(StoreError.SetUpError, "Store Object with id '" + GameId + "' is purchased with money but no identifier was set!");
        }

        return LastError != -1;
    }

    /// <summary>
    /// all this does is run the err message check and run the purchas if all conditions are right!
    /// </summary>
    /// <param name="GameId"></param>
    private static void RunPurchase(int GameId)
    {
        StoreObj obj = LookUp[GameId];

        if (obj.CurrencyID == -1)
        {
            // FreeLoot skips Unity IAP and analytics, and Purchase then reports success with -1.
            if (FreeLoot)
            {
                OnSuccess(obj);
                return;
            }

            // Set before InitiatePurchase because the IAP handlers may clear it during that call.
            IsRunning = true;

            if (storeHelper.HasProduct(obj.Identifier))
            {
                // Kept for PurchaseCallback in case the delivered product matches no store
                // identifier.
                AttemptingToBuy = obj;

                storeHelper.controller.InitiatePurchase(obj.Identifier);
            }
            else
            {
                //Someone requested bad ID or IAP is not on.
                if (isIAPCached)
                {
                    OnError(StoreError.SetUpError, "The store object with Identifier '" + obj.Identifier + "' does not exist as a loaded IAP. Possible bad identifier!");
                }
                else
                {
                    OnError(StoreError.SetUpError, "The Store has been unable to load purchases.");
                }
            }

            // Unity IAP may answer inside InitiatePurchase; its handler has then called back.
            if (LastError == -1 || !IsRunning)
            {
                // No error, or an IAP handler already ran inside InitiatePurchase and answered the
                // caller. Either way -2 is reported so Purchase does not call the callback a
                // second time. A failure code from such a handler is replaced by -2 here.
                LastError = -2;
            }
            else
            {
                // An error was raised before any purchase started. Clearing the flag lets later
                // purchases run, and the error code stays for Purchase to report.
                IsRunning = false;
            }
        }
        else
        {
            Currency CurrencyData = CurrencyLookUp[obj.CurrencyID];
            int CurrentCurrenyValue = CurrencyData.Retrieval();

            //Check if you have enough 
            if (obj.Cost > CurrentCurrenyValue)
            {
                OnError(StoreError.NotEnoughCurrency, obj);
                return;
            }

            // Example: 120 coins minus a cost of 50 leaves 70, which is written back below.
            CurrentCurrenyValue = CurrentCurrenyValue - obj.Cost;

            //Check if subscription is set
            if (CurrencySubscriptionSet)
            {
                // BridgeCurrencyUpdate also writes the value through Set and notifies subscribers
                // whose affordability changed.
                BridgeCurrencyUpdate(obj.CurrencyID, CurrentCurrenyValue);
            }
            else
            {
                CurrencyData.Set(CurrentCurrenyValue);
            }

            // OnSuccess runs after the charge, so a subscriber that throws leaves the currency
            // already spent.
            OnSuccess(obj);

            //Send analytics for purchase
            if (OnSuccessAnalytics != null)
            {
                // A missing analytic name raises a warning that overwrites LastError after the
                // charge has gone through.
                if (obj.AnalyticName == string.Empty)
                {
                    OnError(StoreError.Warning, "Unable to send purchased item to Analytics: Store object id: " + obj.GameID + " missing Analytic name");
                }
                else
                {
                    OnSuccessAnalytics(obj);
                }
            }
        }
    }

    /// <summary>
    /// Will bypass the purchase checks Also will NOT charge you!
    /// </summary>
    /// <returns></returns>
    public static bool UnlockForFree(int Type, int amount)
    {
        // This object is not in LookUp. Only Amount and GameEnumType are set; the other fields
        // keep their defaults.
        StoreObj unlock = new StoreObj();

        unlock.Amount = amount;
        unlock.GameEnumType = Type;

        // OnSuccess is invoked unchecked, so it needs a subscriber. No analytics are sent.
        OnSuccess(unlock);

        return true;
    }

    /// <summary>
    /// Returns false only for an unknown id; no currency or IAP checks run.
    /// </summary>
    public static bool UnlockForFree(int GameId)
    {
        if (!LookUp.ContainsKey(GameId))
        {
            return false;
        }

        StoreObj obj = LookUp[GameId];

        return UnlockForFree(obj);
    }

    public static bool UnlockForFree(StoreObj tobuy)
    {
        OnSuccess(tobuy);

        return true;
    }

    public static string GetCurrencyCodeForIdentifier(string ident)
    {
        return string.Empty;
    }


    #region IAP Handlers
    private static void PurchaseCallback(UnityEngine.Purchasing.Product p)
    {
        StoreObj actual = null;

        // Linear search; the first object whose Identifier equals the product id is credited.
        foreach (int key in LookUp.Keys)
        {
            if (LookUp[key].Identifier == p.definition.id)
            {
                actual = LookUp[key];
                break;
            }
        }

        if (actual == null)
        {
            // No store object has this identifier, so the pending object is credited instead, with
            // no analytics. It is null when no purchase was pending.
            OnSuccess(AttemptingToBuy);
        }
        else
        {
            if (p != null && p.metadata != null && !string.IsNullOrEmpty(p.metadata.isoCurrencyCode))
            {
                // These fields are written onto the shared object in LookUp, so they hold the data
                // of its latest purchase.
                actual.isoCurrencyID = p.metadata.isoCurrencyCode;
            }

			if (p != null) {
				actual.transactionID = p.transactionID;
            }

            if (p != null && p.metadata != null) {
                actual.localizedPrice = (double) p.metadata.localizedPrice;
			}

            OnSuccess(actual);

            if (OnSuccessAnalytics != null)
            {
                if (actual.AnalyticName == string.Empty)
                {
                    OnError(StoreError.Warning, "Unable to send purchased item to Analytics: Store object id: " + actual.GameID + " missing Analytic name");
                }
                else
                {
                    OnSuccessAnalytics(actual);
                }
            }
            else
            {
                Debug.Log("OnSuccessAnalytics is null");
            }
        }

        // Cleared for matched and unmatched products alike, which ends the in-flight purchase.
        AttemptingToBuy = null;

        IsRunning = false;

        // A purchase that Unity IAP delivers before any Purchase call has no caller to answer.
        if (LastSuccessAction != null)
        {
            LastSuccessAction(true, LastError);
        }
    }

    #endregion


    /// <summary>
    /// Returns the localized price string of the IAP behind the store object, or an empty string
    /// </summary>
    /// <returns></returns>
    public static string GetCurrencyAmount(int id)
    {
        if (!LookUp.ContainsKey(id))
        {
            Console.LogError("Unknown Store Object");
            return string.Empty;
        }

        StoreObj obj = LookUp[id];

        if (obj.Identifier == string.Empty)
        {
            Console.LogError("Id is not IAP");
            return string.Empty;
        }

        // HasProduct is checked first because getProduct assumes the controller exists.
        var product = storeHelper.HasProduct(obj.Identifier) ? storeHelper.getProduct(obj.Identifier) : null;

        if (product != null)
        {
            Debug.Log(product.metadata.localizedDescription + ":" + product.metadata.localizedPrice + ":" + product.metadata.localizedTitle);

            return product.metadata.localizedPriceString;
        }
        else
        {
            Console.LogError("IAP Not Loaded with Identifier: " + obj.Identifier);
            return string.Empty;
        }
    }



    internal static StoreObj GetObject(int p)
    {
        if (LookUp.ContainsKey(p))
        {
            return LookUp[p];
        }

        return null;
    }

    /// <summary>
    /// Links a store object to the callbacks that want its can-purchase state
    /// </summary>
    private class StateChangeObj
    {
        public Action<bool> Callback;

        public int StoreObj;
    }

    /// <summary>
    /// Slim internal class that listens to Unity IAP for the store
    /// </summary>
    public class StoreHelper : MonoBehaviour, UnityEngine.Purchasing.IStoreListener
    {
        public UnityEngine.Purchasing.IStoreController controller;

        public UnityEngine.Purchasing.IExtensionProvider extensions;

        

        public void OnInitialized(UnityEngine.Purchasing.IStoreController controller, UnityEngine.Purchasing.IExtensionProvider extensions)
        {
            this.controller = controller;

            this.extensions = extensions;



            CachedIAP = true;
			// OnCacheIAP runs once and is then cleared, so subscribers added after this never
			// fire; check isIAPCached first.
			if (OnCacheIAP != null) {
				OnCacheIAP ();
			}

			OnCacheIAP = null;

            Debug.LogError("Unity IAP is ready");
        }

        public void OnInitializeFailed(UnityEngine.Purchasing.InitializationFailureReason error)
        {
            // CachedIAP stays false, so money purchases then report that the store was unable to
            // load purchases.
            OnError(StoreError.SetUpError, "Unity IAP init fail: " + error.ToString());
        }

        public UnityEngine.Purchasing.PurchaseProcessingResult ProcessPurchase(UnityEngine.Purchasing.PurchaseEventArgs e)
        {
            Debug.Log("Processing Purchase");

            // Unity IAP can also call this for purchases that did not start through Purchase, such
            // as ones still pending from an earlier session.
            PurchaseCallback(e.purchasedProduct);
            // Complete tells Unity IAP the purchase is finished and will not be delivered again.
            // The grant in PurchaseCallback must therefore already be done.
            return UnityEngine.Purchasing.PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(UnityEngine.Purchasing.Product i, UnityEngine.Purchasing.PurchaseFailureReason p)
        {
            OnError(StoreError.GeneralError, "Unity IAP Purchase fail" + p.ToString());
            IsRunning = false;

            // LastError here is the GeneralError code written by the OnError raise just above,
            // since SetLastError is the first OnError subscriber.
            LastSuccessAction(false, LastError);
        }

        public bool HasProduct(string ident)
        {
            // The controller is null until OnInitialized runs.
            if (controller == null)
            {
                return false;
            }

            if (controller.products == null)
            {
                return false;
            }

            return getProduct(ident) != null;
        }

        public UnityEngine.Purchasing.Product getProduct(string ident)
        {
            // WithID returns null for an unknown id.
            return controller.products.WithID(ident);
        }
    }

}
