/*
 * Holds process-wide identifiers and keys as mutable public static fields that any code can read
 * or overwrite at run time; nothing in this class loads, checks or changes them.
 */
using UnityEngine;

////////////////////////////////

public static class IDLookup
{
	/// <summary>
	/// Starts empty and is set only by code outside this class.
	/// </summary>
	public static string	UserID		    = string.Empty;
    public static string    AppSKU          = "YOUR_APP_SKU";
    public static string    BundleID        = "com.torlanex.littlebigfoot";
    public static string    AppleID         = "YOUR_APPLE_APP_ID";
    public static string    AndroidID       = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
    public static string    GooglePlayID    = "YOUR_GOOGLE_PLAY_ID";
    //Amazon
    public static string    AmazonVID       = "YOUR_AMAZON_VENDOR_ID";
    public static string    AmazonAppKey    = "YOUR_AMAZON_APP_KEY";
    public static string    AmazonMPID      = string.Empty;
    public static int    ServerValidationSecretInt = 0;
    /// <summary>
    /// Declared false here, and nothing in this class sets it.
    /// </summary>
    public static bool hasInit = false;
}

////////////////////////////////
