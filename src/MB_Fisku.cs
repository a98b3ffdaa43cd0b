/*
 * Subscribes to the store's purchase analytics event and logs each qualifying purchase with its
 * UTC time, price and currency code.
 */
using UnityEngine;
using System;

////////////////////////////////

public class MB_Fisku
{

    public static void Init()
    {
        Store.OnSuccessAnalytics += Purchase;
    }

    public static void Purchase(StoreObj obj)
    {
        // Only items whose CurrencyID is -1 are logged.
        if (obj.CurrencyID != -1)
        {
            return;
        }

        // Cost is treated as hundredths, so a Cost of 499 logs a price of 4.99.
        double Price = (((float)obj.Cost) / 100.0f);
        string code = Store.GetCurrencyCodeForIdentifier(obj.Identifier);

        Console.Log(String.Format("Fiksu Purchase: UTC {0},{1} Price: {2} Currency {3}", DateTime.UtcNow.ToLongDateString(), DateTime.UtcNow.ToLongTimeString(), Price, code));
    }
}

////////////////////////////////
