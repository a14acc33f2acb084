/*
 * Holds the app's shared settings as static members that other code reads directly, with no
 * instance needed. The settings cover service ids, pack names, store product ids, feature switches
 * and paths. Most are compile-time constants, but some ids and switches are plain static fields
 * that can be reassigned at run time. Two arrays group the pack names, and pack names and product
 * ids are kept as separate sets with no mapping between them here.
 */
using System.IO;
using UnityEngine;

public class RalvezaCst
{

    /// <summary>
    /// A static field, not a const, so it can be changed at run time, like the other fields below
    /// that hold the same value.
    /// </summary>
    public static string APPIRATER_APP_ID = "com.telratia.ralvezahouseofpuzzles";
    public const string APPSFLYER_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";

    // service values
    public static string MELVARIO_APP_ID = "com.telratia.ralvezahouseofpuzzles";

    public const string PRIVACY_POLICY_URL = "http://www.telratia.example/?p=privacy&hide_topbar=yes";

    // packs
    public const string BATHROOM_PACK_NAME = "BathroomPack";
    public const string KITCHEN_PACK_NAME = "KitchenPack";
    public const string LIVING_ROOM_PACK_NAME = "LivingRoomPack";
    public const string MOM_DAD_PACK_NAME = "MomDadPack";
    public const string ROSIE_PACK_NAME = "RosiePack";
    public const string ALLPACKS_PACK_NAME = "AllPacks";

    // melvario constants
    public static bool MELVARIO_FEATURE_ENABLED = false;
    public const string JOIN_MELVARIO_EVENT = "JOIN_MELVARIO";

    /// <summary>
    /// A static field rather than a const, so this switch can be changed at run time. The same
    /// holds for the melvario switch above.
    /// </summary>
    public static bool AGE_GATE_ENABLED = false;

    // chartboost
    public const string CHARTBOOST_LOCATION_MAIN_MENU = "RALVEZA_BackToMainMenu";
    /// <summary>
    /// With the main menu entry above, these name where a Chartboost ad is requested: app launch
    /// and the first and second puzzle.
    /// </summary>
    public const string CHARTBOOST_LOCATION_APP_LAUNCH = "RALVEZA_AppLaunch";
    public const string CHARTBOOST_LOCATION_1ST_PUZZLE = "RALVEZA_1STPUZZLE";
    public const string CHARTBOOST_LOCATION_2ND_PUZZLE = "RALVEZA_2NDPUZZLE";

    public const string FACEBOOK_PUBLISH_APP_ID = "YOUR_FACEBOOK_APP_ID";

    public static string FREEMIUM_BUNDLE_IDENTIFIER = "com.telratia.ralvezahouseofpuzzles";

    // Freemium action param
    public const string CALLER_PARAM = "CALLER_OBJECT";
    public const string AGE_GATE_ACTION_KEY = "GO_TO_AGE_VERIFICATION_POPUP";
    public const string STORE_MENU_ACTION_KEY = "STORE_MENU";
    public const string NEXT_ROOM_ACTION_KEY = "NEXT_ROOM";

    /// <summary>
    /// Static readonly, not const, so it is read as a field at run time instead of being copied
    /// into callers at compile time.
    /// </summary>
    public static readonly bool EMAIL_SHARE_FEATURE_ENABLED = false;

    /// <summary>
    /// Holds all six pack names in declaration order, with the combined pack last; readonly stops
    /// the array being replaced, but its elements can still be changed.
    /// </summary>
    public static readonly string[] PACKLIST = new string[] {BATHROOM_PACK_NAME, KITCHEN_PACK_NAME, LIVING_ROOM_PACK_NAME,
                                                            MOM_DAD_PACK_NAME, ROSIE_PACK_NAME, ALLPACKS_PACK_NAME};

    /// <summary>
    /// Only the mom-and-dad pack is free, so five of the six names in PACKLIST are left out.
    /// </summary>
    public static readonly string[] FREE_PACK_LIST = new string[] {MOM_DAD_PACK_NAME};

    // data server client constants
    public const string DATA_SERVER_CLIENT_APP_NAME = "RalvezaHouseOfPuzzlesGooglePlay";

    // more apps
    public static readonly string MORE_APPS_DEFAULT_CONFIG_FILE = Path.Combine("jar:file://" + 
        Application.dataPath + 
        "!/assets/", 
        "DataFiles/" + 
        "MoreApps_GooglePlay");
									  
    /// <summary>
    /// The default config path above reads Application.dataPath at run time, so it must be static
    /// readonly, not const; it points into the packaged assets through a jar: URL.
    /// </summary>
    public const string MORE_APPS_LOCATION_MAIN_MENU = "MainMenu";
    public const string MORE_APPS_LOCATION_IN_GAME = "InGame";
    /// <summary>
    /// Joining two literals is done at compile time, so this can stay a const.
    /// </summary>
    public const string MORE_APPS_BUTTON_PREFAB_PATH = "Prefabs/MoreApps/" + "MoreAppsButton";

    // Flurry
    public static string FLURRY_KEY = "YOUR_FLURRY_KEY";
	
    // rate this app 
    public static readonly bool RATE_THIS_APP_ENABLED = false;
	
    // google play constants
    public const string GOOGLEPLAY_BASE64_ENCODED_PUBLIC_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    // items id
    public const string BATHROOM_PACK_PRODUCT_ID = "com.telratia.ralvezahouseofpuzzles.bathroom";
    /// <summary>
    /// Each product id is the app id plus a room suffix.
    /// </summary>
    public const string KITCHEN_PACK_PRODUCT_ID = "com.telratia.ralvezahouseofpuzzles.kitchen";
    public const string LIVING_ROOM_PACK_PRODUCT_ID = "com.telratia.ralvezahouseofpuzzles.livingroom";
    public const string MOM_DAD_PACK_PRODUCT_ID = "com.telratia.ralvezahouseofpuzzles.momanddadsroom";
    public const string ROSIE_PACK_PRODUCT_ID = "com.telratia.ralvezahouseofpuzzles.rosiesroom";
    /// <summary>
    /// Melvario has a product id but no pack name, so PACKLIST does not include it.
    /// </summary>
    public const string MELVARIO_PACK_PRODUCT_ID = "com.telratia.ralvezahouseofpuzzles.melvario";
    public const string ALL_ROOMS_PACK_PRODUCT_ID = "com.telratia.ralvezahouseofpuzzles.allrooms";
}
