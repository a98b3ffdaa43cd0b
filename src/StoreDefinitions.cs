/*
 * Defines the game's store catalogue and the handlers that turn store events into game state.
 * Init, run as a coroutine, hooks SuccessfulPurchase and OnError to Store's events, builds the
 * list of StoreObj entries, optionally zeroes their prices, hands them to Store.LoadStore and then
 * registers the Coins currency backed by Defines.Coins. When Store reports a purchase,
 * SuccessfulPurchase casts the object's GameEnumType to ProductType and adds its Amount to the
 * matching Defines counter. OnError turns each StoreError into a readable log line, reading the
 * object passed with it according to the error kind.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

#pragma warning disable CS0162 // Unreachable code detected

/// <summary>
/// Store Definition contains the main file 
/// You will not need to use this if you don't have a list of gameplay states specific to your game
/// if you dont have items that are universally across most games, simply use the basic framework to define your store objs in this class
/// </summary>
public class StoreDefinitions
{
    /// <summary>
    /// False until Init first runs and never reset here, so the handlers and catalogue are set up
    /// at most once for the life of this static field.
    /// </summary>
    private static bool Isinit = false;

    /// <summary>
    /// Initizlie the Store defintions -> SHOULD BE LOADED THE FIRST THING
    /// </summary>
    public static IEnumerator Init()
    {
        // A second run would subscribe the handlers again, so each purchase would credit its items
        // twice, and LoadStore would report every GameID as a duplicate.
        if (Isinit)
        {
            yield break;
        }

        // Set before the first yield, so a call made while the first run is still waiting between
        // frames also stops at the guard.
        Isinit = true;

        // Store.PrePurchaseChecks refuses every purchase while OnSuccess has no subscriber, so
        // this must precede any Purchase call; the method group binds to the
        // SuccessfulPurchase(StoreObj) overload, the one matching Action<StoreObj>. Subscribing
        // before LoadStore starts Unity IAP also gives purchases that IAP delivers after
        // initializing a handler.
        Store.OnSuccess += SuccessfulPurchase;
        // Store keeps its own subscriber that records LastError and logs the raw message, so each
        // store error produces both that log and the readable one from here.
        Store.OnError += OnError;

        // GameID is the key Store looks items up by and must be unique, since LoadStore skips a
        // repeated id with a SetUpError; AnalyticName and GameEnumType may repeat. Every entry has
        // CurrencyID Money (-1) and Cost 0, so all go down Store's Unity IAP path rather than a
        // currency deduction.
        List<StoreObj> Objects = new List<StoreObj>
        {
            new StoreObj
            {
                // Ids 0 to 16 carry an Identifier from NameLookup, which LoadStore needs to
                // register an item with Unity IAP. Ids 50 to 65 have an empty Identifier, so
                // PrePurchaseChecks rejects them for Store.Purchase unless FreeEveryThing reprices
                // them; Store.UnlockForFree(GameId) skips those checks. Amount is what
                // SuccessfulPurchase credits: 5 for this entry, 3 for most packs, 1 for singles.
                GameID = 0,
                AnalyticName = NameLookup.Store.AnalyticNames.EnergyFill,
                Identifier = NameLookup.Store.StoreIdentifiers.EnergyFill,
                GameEnumType = (int)ProductType.EnergyAmount,
                Amount = 5,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 1,
                AnalyticName = NameLookup.Store.AnalyticNames.ColorSwap,
                Identifier = NameLookup.Store.StoreIdentifiers.ColorSwap,
                GameEnumType = (int)ProductType.ColorSwap,
                Amount = 3,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 2,
                AnalyticName = NameLookup.Store.AnalyticNames.StaticDischarge,
                Identifier = NameLookup.Store.StoreIdentifiers.StaticDischarge,
                GameEnumType = (int)ProductType.StaticDischarge,
                Amount = 3,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 3,
                AnalyticName = NameLookup.Store.AnalyticNames.SuperCharged,
                Identifier = NameLookup.Store.StoreIdentifiers.SuperCharged,
                GameEnumType = (int)ProductType.SuperCharged,
                Amount = 3,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 4,
                AnalyticName = NameLookup.Store.AnalyticNames.PotatoBombs,
                Identifier = NameLookup.Store.StoreIdentifiers.PotatoBombs,
                GameEnumType = (int)ProductType.PotatoBombs,
                Amount = 3,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 5,
                AnalyticName = NameLookup.Store.AnalyticNames.FreezeTime,
                Identifier = NameLookup.Store.StoreIdentifiers.FreezeTime,
                GameEnumType = (int)ProductType.FreezeTime,
                Amount = 3,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 6,
                AnalyticName = NameLookup.Store.AnalyticNames.Donuts,
                Identifier = NameLookup.Store.StoreIdentifiers.Donuts,
                GameEnumType = (int)ProductType.ShockAWatt,
                Amount = 3,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 7,
                AnalyticName = NameLookup.Store.AnalyticNames.ScoreMult,
                Identifier = NameLookup.Store.StoreIdentifiers.ScoreMult,
                GameEnumType = (int)ProductType.ScoreMult,
                Amount = 3,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 8,
                AnalyticName = NameLookup.Store.AnalyticNames.BlobZapper,
                Identifier = NameLookup.Store.StoreIdentifiers.BlobZapper,
                GameEnumType = (int)ProductType.BlobZap,
                Amount = 3,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 9,
                AnalyticName = NameLookup.Store.AnalyticNames.MistakeFreezer,
                Identifier = NameLookup.Store.StoreIdentifiers.MistakeFreezer,
                GameEnumType = (int)ProductType.MistakeFreezer,
                Amount = 3,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 10,
                AnalyticName = NameLookup.Store.AnalyticNames.Phase3Boost,
                Identifier = NameLookup.Store.StoreIdentifiers.Phase3Boost,
                GameEnumType = (int)ProductType.Phase3Boost,
                Amount = 3,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 11,
                AnalyticName = NameLookup.Store.AnalyticNames.ForkZapper,
                Identifier = NameLookup.Store.StoreIdentifiers.ForkZapper,
                GameEnumType = (int)ProductType.ForkZapper,
                Amount = 3,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 12,
                AnalyticName = NameLookup.Store.AnalyticNames.MoreMoves,
                Identifier = NameLookup.Store.StoreIdentifiers.MoreMoves,
                GameEnumType = (int)ProductType.MoreMoves,
                Amount = 1,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 13,
                AnalyticName = NameLookup.Store.AnalyticNames.MoreMoves5,
                Identifier = NameLookup.Store.StoreIdentifiers.MoreMoves5,
                GameEnumType = (int)ProductType.MoreMoves5,
                Amount = 3,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 14,
                AnalyticName = NameLookup.Store.AnalyticNames.Paywall,
                Identifier = NameLookup.Store.StoreIdentifiers.Paywall,
                GameEnumType = (int)ProductType.Paywall,
                Amount = 1,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 15,
                AnalyticName = NameLookup.Store.AnalyticNames.RainbowGenerator,
                Identifier = NameLookup.Store.StoreIdentifiers.RainbowGenerator,
                GameEnumType = (int)ProductType.RainbowGenerator,
                Amount = 3,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 16,
                AnalyticName = NameLookup.Store.AnalyticNames.MarshmallowNegator,
                Identifier = NameLookup.Store.StoreIdentifiers.MarshmallowNegator,
                GameEnumType = (int)ProductType.MarshmallowNegator,
                Amount = 3,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },

            //Single Packes
            new StoreObj
            {
                GameID = 50,
                AnalyticName = NameLookup.Store.AnalyticNames.EnergyFill,
                Identifier = string.Empty,
                GameEnumType = (int)ProductType.EnergyAmount,
                Amount = 1,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 51,
                AnalyticName = NameLookup.Store.AnalyticNames.ColorSwap,
                Identifier = string.Empty,
                GameEnumType = (int)ProductType.ColorSwap,
                Amount = 1,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 52,
                AnalyticName = NameLookup.Store.AnalyticNames.StaticDischarge,
                Identifier = string.Empty,
                GameEnumType = (int)ProductType.StaticDischarge,
                Amount = 1,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 53,
                AnalyticName = NameLookup.Store.AnalyticNames.SuperCharged,
                Identifier = string.Empty,
                GameEnumType = (int)ProductType.SuperCharged,
                Amount = 1,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 54,
                AnalyticName = NameLookup.Store.AnalyticNames.PotatoBombs,
                Identifier = string.Empty,
                GameEnumType = (int)ProductType.PotatoBombs,
                Amount = 1,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 55,
                AnalyticName = NameLookup.Store.AnalyticNames.FreezeTime,
                Identifier = string.Empty,
                GameEnumType = (int)ProductType.FreezeTime,
                Amount = 1,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 56,
                AnalyticName = NameLookup.Store.AnalyticNames.Donuts,
                Identifier = string.Empty,
                GameEnumType = (int)ProductType.ShockAWatt,
                Amount = 1,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 57,
                AnalyticName = NameLookup.Store.AnalyticNames.ScoreMult,
                Identifier = string.Empty,
                GameEnumType = (int)ProductType.ScoreMult,
                Amount = 1,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 58,
                AnalyticName = NameLookup.Store.AnalyticNames.BlobZapper,
                Identifier = string.Empty,
                GameEnumType = (int)ProductType.BlobZap,
                Amount = 1,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 59,
                AnalyticName = NameLookup.Store.AnalyticNames.MistakeFreezer,
                Identifier = string.Empty,
                GameEnumType = (int)ProductType.MistakeFreezer,
                Amount = 1,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 60,
                AnalyticName = NameLookup.Store.AnalyticNames.Phase3Boost,
                Identifier = string.Empty,
                GameEnumType = (int)ProductType.Phase3Boost,
                Amount = 1,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 61,
                AnalyticName = NameLookup.Store.AnalyticNames.ForkZapper,
                Identifier = string.Empty,
                GameEnumType = (int)ProductType.ForkZapper,
                Amount = 1,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 62,
                AnalyticName = NameLookup.Store.AnalyticNames.EnergyFill,
                Identifier = string.Empty,
                GameEnumType = (int)ProductType.EnergyAmount,
                Amount = 1,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 63,
                AnalyticName = NameLookup.Store.AnalyticNames.MoreMoves5,
                Identifier = string.Empty,
                GameEnumType = (int)ProductType.MoreMoves5,
                Amount = 1,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 64,
                AnalyticName = NameLookup.Store.AnalyticNames.MarshmallowNegator,
                Identifier = string.Empty,
                GameEnumType = (int)ProductType.MarshmallowNegator,
                Amount = 1,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
            new StoreObj
            {
                GameID = 65,
                AnalyticName = NameLookup.Store.AnalyticNames.RainbowGenerator,
                Identifier = string.Empty,
                GameEnumType = (int)ProductType.RainbowGenerator,
                Amount = 1,
                Cost = 0,
                CurrencyID = (int)StoreDefinitions.CurrencyType.Money
            },
        };

        // When run as a Unity coroutine, each yield of 0 resumes on a later frame, spreading list
        // build, store load and currency setup over separate frames.
        yield return 0;

        // With FreeEveryThing every item becomes a zero-cost Coins item. Store then deducts 0
        // coins and calls OnSuccess directly instead of using Unity IAP, and LoadStore registers
        // no IAP products because no item is left on Money.
        if (Defines.FreeEveryThing)
        {
            foreach (StoreObj obj in Objects)
            {
                obj.Cost = 0;
                // 0 is CurrencyType.Coins, which is only added near the end of Init, so until then
                // PrePurchaseChecks rejects these items for an unknown currency.
                obj.CurrencyID = 0;
            }
        }

        // Must follow the pricing loop, because LoadStore chooses which items to register with
        // Unity IAP from their CurrencyID at this moment; it also sets the loaded flag that every
        // purchase requires.
        Store.LoadStore(Objects);

        yield return 0;

        // Coins reads and writes Defines.Coins directly, so Store's balance checks and deductions
        // act on that value. Example: with 10 coins, a 4-coin item passes Cost <= balance and Set
        // receives 6.
        Currency Coins = new Currency()
        {
            CurrencyID = (int)StoreDefinitions.CurrencyType.Coins,
            CurrencyName = "Coins",
            Retrieval = () => { return Defines.Coins; },
            Set = x => { Defines.Coins = x; }
        };

        // Id 0 does not clash with Money (-1), which Store's static constructor adds; adding id 0
        // again would be refused with a SetUpError, which the Isinit guard prevents.
        Store.AddCurrency(Coins);

        // By this yield the store is loaded and Coins is registered, so code that waits for the
        // coroutine to finish can make coin purchases.
        yield return 0;
    }

    /// <summary>
    /// Local error test method : Call this and it will print out an error to the Debug console in a legible manner
    /// </summary>
    /// <param name="e"></param>
    /// <param name="obj"></param>
    public static void OnError(StoreError e, object obj)
    {
        // obj depends on the error kind: an Exception for SystemException, the StoreObj for
        // NotEnoughCurrency, and a message string for the others, matching what Store passes with
        // each.
        switch (e)
        {
            case StoreError.SystemException:
                // Store passes the exception it caught around RunPurchase; any other object here
                // would make this cast throw InvalidCastException.
                Exception exception = (Exception)obj;

                Console.LogError("Store threw Exception " + exception.Message + " ST: " + exception.StackTrace);

                break;
            case StoreError.NotEnoughCurrency:
                // RunPurchase passes the StoreObj it could not afford, so the message can name its
                // id, cost and currency.
                StoreObj storeObj = (StoreObj)obj;

                // For an unregistered id GetCurrency returns an Unknown currency reporting 0, so
                // the message still gets a name and a balance.
                Currency currency = Store.GetCurrency(storeObj.CurrencyID);

                // Example: a 4-coin item with 1 coin logs currently have '1' need '4'.
                Console.LogWarning("Unable to purchase Store obj with id '" + storeObj.GameID + "' => Not Enough Currency => Currency Type '" + currency.CurrencyName + "' currently have '" + currency.Retrieval() + "' need '" + storeObj.Cost + "'");

                break;
            case StoreError.SetUpError:
                Console.LogError("Store SetUp Error: " + obj.ToString());
                break;
            // Warnings, such as a purchase with an empty AnalyticName while analytics is
            // subscribed, go through LogError like the error kinds; only NotEnoughCurrency uses
            // LogWarning.
            case StoreError.Warning:
                Console.LogError("Store Warning: " + obj.ToString());
                break;
            case StoreError.GeneralError:
                Console.LogError("Store General Error: " + obj.ToString());
                break;

            // Any other StoreError value logs only its name, without the object passed with it.
            default:
                Console.LogError(e.ToString());
                break;
        }
    }


    /// <summary>
    /// Currency Types
    /// </summary>
    public enum CurrencyType
    {
        /// <summary>
        /// -1 is the value Store treats as a real-money purchase through Unity IAP; Store's static
        /// constructor registers it as the Money currency.
        /// </summary>
        Money = -1,
        /// <summary>
        /// The only in-game currency registered here, backed by Defines.Coins; FreeEveryThing moves
        /// every item onto it.
        /// </summary>
        Coins = 0
    }

    /// <summary>
    /// Game Enumeration
    /// </summary>
    public enum ProductType
    {
        /// <summary>
        /// Values follow declaration order from AvatarPart = 0 and are stored as ints in
        /// StoreObj.GameEnumType, so inserting or reordering members changes what raw ints passed
        /// to Store.UnlockForFree(Type, amount) resolve to. Example: EnergyAmount is 1.
        /// </summary>
        AvatarPart,
        EnergyAmount,
        ColorSwap,
        StaticDischarge,
        SuperCharged,
        PotatoBombs,
        FreezeTime,
        ShockAWatt,
        ScoreMult,
        BlobZap,
        MistakeFreezer,
        Phase3Boost,
        ForkZapper,
        MoreMoves,
        MoreMoves5,
        Paywall,
        RainbowGenerator,
        MarshmallowNegator
    }

    /// <summary>
    /// Success Purchase of Store Objects
    /// Here is where should check for unlocks
    /// </summary>
    /// <param name="Amount"></param>
    /// <param name="type"></param>
    public static void SuccessfulPurchase(int Amount, StoreDefinitions.ProductType type)
    {
        Debug.Log("Sucess " + Amount+":"+type);

        // Each case adds Amount to one Defines counter. AvatarPart and Paywall have no case, so
        // the Paywall item (GameID 14) credits nothing here, and an int outside the enum matches
        // no case either.
        switch (type)
        {
            // Example: GameID 0 adds 5 to Defines.Energy, while the single GameID 50 adds 1.
            case StoreDefinitions.ProductType.EnergyAmount:
            {
                Defines.Energy += Amount;
                break;
            }

            case StoreDefinitions.ProductType.ColorSwap:
            {
                Defines.Color_Swap += Amount;
                break;
            }
            
            case StoreDefinitions.ProductType.StaticDischarge:
            {
                Defines.Static_Discharge += Amount;
                break;
            }
            
            // SuperCharged is credited to Defines.SpecialGenerator.
            case StoreDefinitions.ProductType.SuperCharged:
            {
                Defines.SpecialGenerator += Amount;
                break;
            }
              
            // MoreMoves (GameID 12, Amount 1) is credited to Defines.LastChanceCount.
            case StoreDefinitions.ProductType.MoreMoves:
            {
                Defines.LastChanceCount += Amount;
                break;
            }
            
            case StoreDefinitions.ProductType.PotatoBombs:
            {
                Defines.BombGenerator += Amount;
                break;
            }
              
            case StoreDefinitions.ProductType.FreezeTime:
            {
                Defines.TimeFreeze += Amount;
                break;
            }
            
            // GameID 6 and 56 carry the Donuts names with GameEnumType ShockAWatt, so they are
            // credited here.
            case StoreDefinitions.ProductType.ShockAWatt:
            {
                Defines.ShockAWatt += Amount;
                break;
            }
            
            case StoreDefinitions.ProductType.ScoreMult:
            {
                Defines.GizmoScoreMult += Amount;
                break;
            }
            
            case StoreDefinitions.ProductType.BlobZap:
            {
                Defines.BlobZapper += Amount;
                break;
            }
            
            // MistakeFreezer is credited to Defines.GizmoInky.
            case StoreDefinitions.ProductType.MistakeFreezer:
            {
                Defines.GizmoInky += Amount;
                break;
            }
            
            // ForkZapper is credited to Defines.GizmoVacuum.
            case StoreDefinitions.ProductType.ForkZapper:
            {
                Defines.GizmoVacuum += Amount;
                break;
            }
            
            case StoreDefinitions.ProductType.Phase3Boost:
            {
                Defines.Phase3Boost += Amount;
                break;
            }

            // Kept apart from the LastChanceCount used by MoreMoves; GameID 13 adds 3 and GameID
            // 63 adds 1.
            case StoreDefinitions.ProductType.MoreMoves5:
            {
                Defines.Moves5 += Amount;
                break;
            }
            case StoreDefinitions.ProductType.RainbowGenerator:
            {
                Defines.GizmoRainbowGenerator += Amount;
                break;
            }
            case StoreDefinitions.ProductType.MarshmallowNegator:
            {
                Defines.GizmoMarshmallowNegator += Amount;
                break;
            }
        }
    }

    /// <summary>
    /// The overload bound to Store.OnSuccess in Init, so once Init has run, each successful
    /// purchase and each UnlockForFree call reaches it.
    /// </summary>
    public static void SuccessfulPurchase(StoreObj obj)
    {
        // Reads only Amount and GameEnumType, the two fields Store.UnlockForFree(Type, amount)
        // sets on the StoreObj it builds.
        SuccessfulPurchase(obj.Amount, (StoreDefinitions.ProductType)obj.GameEnumType);
    }
}

#pragma warning restore CS0162 // Unreachable code detected
